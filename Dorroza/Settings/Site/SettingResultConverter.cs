/*
 * Serializes SettingResult as a flat object whose Records array holds records of the concrete
 * class named by Type. Read walks tokens in a fixed order, Type, Success, optional LastUpdated,
 * then Records, checking no property name but LastUpdated, and Write emits that same order, so the
 * two must change together. Both look Type up in the static table to choose the record class.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Settings.Site;

public class SettingResultConverter : JsonConverter<SettingResult>
{
    /// <summary>
    /// Case-sensitive map from type string to record class; a string missing here throws
    /// KeyNotFoundException in both Read and Write.
    /// </summary>
    private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>
    {
        ["ButtonConfig"] = typeof(ButtonConfig),
        ["Capacity"] = typeof(Capacity),
        ["CapacitySchedule"] = typeof(CapacitySchedule),
        ["DayPart"] = typeof(DayPart),
        ["Device"] = typeof(DeviceSettings),
        ["Destination"] = typeof(Destination),
        ["GuestMessage"] = typeof(GuestMessage),
        ["Integration"] = typeof(Integration),
        ["IPEndpoint"] = typeof(IPEndpoint),
        ["Item"] = typeof(Item),
        ["ItemGroup"] = typeof(ItemGroup),
        ["ItemFormat"] = typeof(ItemFormat),
        ["KeyIngredient"] = typeof(KeyIngredient),
        ["OrderingChannel"] = typeof(OrderingChannel),
        ["Path"] = typeof(Path),
        ["PrintConfig"] = typeof(PrintConfig),
        ["PrinterProfile"] = typeof(PrinterProfile),
        ["Printer"] = typeof(Printer),
        ["PrintTemplate"] = typeof(PrintTemplate),
        ["Priority"] = typeof(Priority),
        ["Reason"] = typeof(Reason),
        ["ServiceItem"] = typeof(ServiceItem),
        ["Station"] = typeof(Station),
        ["StationSummary"] = typeof(StationSummary),
        ["Step"] = typeof(Step),
        ["System"] = typeof(SystemSettings),
        ["Threshold"] = typeof(Threshold),
        ["Workflow"] = typeof(Workflow)
    };

    /// <summary>
    /// For {"Type":"Capacity","Success":true,"Records":[{...},{...}]} this returns two Capacity
    /// records with LastUpdated null.
    /// </summary>
    public override SettingResult Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType != JsonTokenType.StartObject)
        {
            throw new JsonException();
        }

        // Moves onto the first property name; the next Read moves to its value, taken as Type.
        reader.Read();

        reader.Read();
        var type = reader.GetString();

        // Skips the Success name to reach its boolean.
        reader.Read();
        reader.Read();
        var success = reader.GetBoolean();

        // Advances to the next property name, or to EndObject when nothing follows; on failure the
        // reader stays there, since a converter must end on the object's last token.
        reader.Read();
        DateTimeOffset? lastUpdated = null;
        List<ISetting> records = null;

        if (success)
        {
            // Without LastUpdated the current name is Records, so this branch is skipped and
            // lastUpdated stays null.
            if (reader.GetString() == "LastUpdated")
            {
                reader.Read();
                lastUpdated = reader.GetDateTimeOffset();

                reader.Read();
            }

            // Steps from the Records name onto StartArray.
            reader.Read();
            records = [];

            var recordType = _types[type];

            // Moves to the first element, or straight to EndArray for an empty list.
            reader.Read();

            while (reader.TokenType != JsonTokenType.EndArray)
            {
                // Deserialize leaves the reader on the record's closing token, so the Read below
                // moves to the next record or EndArray.
                var record = (ISetting)JsonSerializer.Deserialize(ref reader, recordType, options);

                records.Add(record);

                reader.Read();
            }

            // Ends on the outer EndObject.
            reader.Read();
        }

        return new SettingResult
        {
            Type = type,
            Success = success,
            LastUpdated = lastUpdated,
            Records = records
        };
    }

    public override void Write(Utf8JsonWriter writer, SettingResult value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();

        // Names come from nameof, so they stay Type, Success, LastUpdated and Records whatever
        // naming policy the options set, matching the literal that Read compares.
        writer.WriteString(nameof(value.Type), value.Type);
        writer.WriteBoolean(nameof(value.Success), value.Success);

        if (value.Success)
        {
            if (value.LastUpdated.HasValue)
            {
                writer.WriteString(nameof(value.LastUpdated), value.LastUpdated.Value);
            }

            writer.WritePropertyName(nameof(value.Records));

            var type = _types[value.Type];

            writer.WriteStartArray();

            foreach (var record in value.Records)
            {
                // Passing the mapped class rather than ISetting makes the serializer write every
                // property of the concrete record, not just the interface members.
                JsonSerializer.Serialize(writer, record, type, options);
            }

            writer.WriteEndArray();
        }

        writer.WriteEndObject();
    }
}
