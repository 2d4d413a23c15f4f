/*
 * Describes to System.Text.Json how to read and write the Item and ItemDuration types without
 * reflection-based discovery. For each type there is a property table, plus a direct writer that
 * emits the JSON object field by field. Item's table and writer cover its own four properties and
 * six more reached through casts to NamedSetting and Setting. The type info for ItemDuration is
 * built once per options instance and then cached in a field. When the options hold a custom
 * converter for ItemDuration, the type info comes from that converter instead of the table.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Server;

internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Builds the ten property descriptors used for Item when the serializer goes through metadata
    /// rather than the direct writer. Slots 0 to 3 hold Item's own properties, slot 4 holds
    /// NamedSetting.Name and slots 5 to 9 hold Setting's properties, so a property added to any of
    /// these types needs a new slot and a larger array.
    /// </summary>
    private static JsonPropertyInfo[] ItemPropInit(JsonSerializerOptions options)
    {
        // The fixed length of 10 must equal the number of descriptors filled below; an unfilled
        // slot would stay null.
        var properties = new JsonPropertyInfo[10];

        // Each descriptor pairs a typed getter and setter with the JSON name. The null
        // JsonPropertyName means the C# name "DisplayName" is used as written, subject to any
        // naming policy on the options.
        var info0 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Item),
            Converter = null,
            Getter = static obj => ((Item)obj).DisplayName,
            Setter = static (obj, value) => ((Item)obj).DisplayName = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "DisplayName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(Item).GetProperty("DisplayName", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };
        // Binding each descriptor to the same options object ties its converter and naming to
        // those options.
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

        var info1 = new JsonPropertyInfoValues<List<ItemDuration>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Item),
            Converter = null,
            Getter = static obj => ((Item)obj).Durations,
            Setter = static (obj, value) => ((Item)obj).Durations = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Durations",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(Item).GetProperty("Durations", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(List<ItemDuration>), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
        // These flags mark Durations as non-nullable in both directions. When the options respect
        // nullable annotations, a null list is rejected on read and on write; SourceIds and
        // SourceNames do not set these flags, so a null list is accepted there.
        properties[1].IsGetNullable = false;
        properties[1].IsSetNullable = false;

        var info2 = new JsonPropertyInfoValues<List<string>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Item),
            Converter = null,
            Getter = static obj => ((Item)obj).SourceIds,
            Setter = static (obj, value) => ((Item)obj).SourceIds = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "SourceIds",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(Item).GetProperty("SourceIds", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(List<string>), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

        var info3 = new JsonPropertyInfoValues<List<string>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Item),
            Converter = null,
            Getter = static obj => ((Item)obj).SourceNames,
            Setter = static (obj, value) => ((Item)obj).SourceNames = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "SourceNames",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(Item).GetProperty("SourceNames", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(List<string>), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

        // Name is declared on NamedSetting, so the getter and setter cast to that type and
        // DeclaringType names it rather than Item; the cast only succeeds because Item converts to
        // NamedSetting.
        var info4 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(NamedSetting),
            Converter = null,
            Getter = static obj => ((NamedSetting)obj).Name,
            Setter = static (obj, value) => ((NamedSetting)obj).Name = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Name",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(NamedSetting).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
        // Like Durations, Name is marked non-nullable for reading and writing, while DisplayName
        // above carries no such marks.
        properties[4].IsGetNullable = false;
        properties[4].IsSetNullable = false;

        // Change is a nullable Guid, so both a missing value and a JSON null round-trip without
        // the nullability flags used on Name.
        var info5 = new JsonPropertyInfoValues<Guid?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Setting),
            Converter = null,
            Getter = static obj => ((Setting)obj).Change,
            Setter = static (obj, value) => ((Setting)obj).Change = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Change",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(Setting).GetProperty("Change", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(Guid?), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

        var info6 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Setting),
            Converter = null,
            Getter = static obj => ((Setting)obj).Disabled,
            Setter = static (obj, value) => ((Setting)obj).Disabled = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Disabled",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(Setting).GetProperty("Disabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

        var info7 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Setting),
            Converter = null,
            Getter = static obj => ((Setting)obj).Deleted,
            Setter = static (obj, value) => ((Setting)obj).Deleted = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Deleted",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(Setting).GetProperty("Deleted", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

        var info8 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Setting),
            Converter = null,
            Getter = static obj => ((Setting)obj).Number,
            Setter = static (obj, value) => ((Setting)obj).Number = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Number",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(Setting).GetProperty("Number", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);

        // Updated is a DateTimeOffset and uses the options' converter for that type, since
        // Converter is left null.
        var info9 = new JsonPropertyInfoValues<DateTimeOffset>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Setting),
            Converter = null,
            Getter = static obj => ((Setting)obj).Updated,
            Setter = static (obj, value) => ((Setting)obj).Updated = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Updated",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(Setting).GetProperty("Updated", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(DateTimeOffset), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);

        return properties;
    }

    /// <summary>
    /// Writes an Item straight to the writer, bypassing the property table. It must list the same
    /// ten properties as ItemPropInit, because a property missing here is silently left out of
    /// fast-path output.
    /// </summary>
    private void ItemSerializeHandler(Utf8JsonWriter writer, Item? value)
    {
        // A null Item becomes the JSON literal null instead of an empty object.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        // Properties are written in the same order as the descriptor slots: Item's own four first,
        // then Name, then Setting's five.
        writer.WriteString(PropName_DisplayName, value.DisplayName);
        writer.WritePropertyName(PropName_Durations);
        // The three list-valued properties are handed to their own list writers after the property
        // name is written, so each list appears as a nested JSON array.
        ListItemDurationSerializeHandler(writer, value.Durations);
        writer.WritePropertyName(PropName_SourceIds);
        ListStringSerializeHandler(writer, value.SourceIds);
        writer.WritePropertyName(PropName_SourceNames);
        ListStringSerializeHandler(writer, value.SourceNames);
        writer.WriteString(PropName_Name, ((NamedSetting)value).Name);
        writer.WritePropertyName(PropName_Change);
        // Change is the only value written through JsonSerializer with the NullableGuid type info
        // rather than a direct writer call, so a missing Guid goes through that type info.
        JsonSerializer.Serialize(writer, ((Setting)value).Change, NullableGuid);
        writer.WriteBoolean(PropName_Disabled, ((Setting)value).Disabled);
        writer.WriteBoolean(PropName_Deleted, ((Setting)value).Deleted);
        // Number is an int and is written as a bare JSON number, ignoring any string number
        // handling.
        writer.WriteNumber(PropName_Number, ((Setting)value).Number);
        writer.WriteString(PropName_Updated, ((Setting)value).Updated);
        writer.WriteEndObject();
    }
    /// <summary>
    /// Returns the ItemDuration type info, resolving it through the context's options on first use
    /// and caching the result in _ItemDuration for later calls.
    /// </summary>
    public JsonTypeInfo<ItemDuration> ItemDuration => _ItemDuration ?? (_ItemDuration = (JsonTypeInfo<ItemDuration>)Options.GetTypeInfo(typeof(ItemDuration)));

    /// <summary>
    /// Produces the type info for ItemDuration for a given options instance.
    /// </summary>
    private JsonTypeInfo<ItemDuration> Create_ItemDuration(JsonSerializerOptions options)
    {
        // If the options supply a runtime custom converter for ItemDuration, that converter's type
        // info is used as is, and the table and fast writer below are never attached.
        if (!TryGetTypeInfoForRuntimeCustomConverter<ItemDuration>(options, out JsonTypeInfo<ItemDuration> jsonTypeInfo))
        {
            // The object is created through its parameterless constructor and filled by setters.
            // The property initializer ignores its argument and uses the captured options, so the
            // descriptors are bound to the same options as this type info.
            var objectInfo = new JsonObjectInfoValues<ItemDuration>
            {
                ObjectCreator = static () => new ItemDuration(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => ItemDurationPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(ItemDuration).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                SerializeHandler = ItemDurationSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ItemDuration>(options, objectInfo);
            // Resetting number handling to default leaves it unset on the type, so the number
            // handling configured on the options applies.
            jsonTypeInfo.NumberHandling = default;
        }

        // This is set in both branches, so even a converter-backed type info records this context
        // as the resolver that produced it.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>
    /// Builds the two int descriptors for ItemDuration, Duration in slot 0 and Step in slot 1; the
    /// array length must match the number filled.
    /// </summary>
    private static JsonPropertyInfo[] ItemDurationPropInit(JsonSerializerOptions options)
    {
        var properties = new JsonPropertyInfo[2];

        var info0 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ItemDuration),
            Converter = null,
            Getter = static obj => ((ItemDuration)obj).Duration,
            Setter = static (obj, value) => ((ItemDuration)obj).Duration = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Duration",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(ItemDuration).GetProperty("Duration", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
        };
        // Both descriptors leave Converter and NumberHandling unset, so the ints are read and
        // written as the options dictate when the table path is used.
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

        var info1 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ItemDuration),
            Converter = null,
            Getter = static obj => ((ItemDuration)obj).Step,
            Setter = static (obj, value) => ((ItemDuration)obj).Step = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Step",
            JsonPropertyName = null,
            AttributeProviderFactory = static () =>
                typeof(ItemDuration).GetProperty("Step", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

        return properties;
    }

    /// <summary>
    /// Writes an ItemDuration directly. For example, Duration 30 and Step 5 become
    /// {"Duration":30,"Step":5} under the names held in PropName_Duration and PropName_Step.
    /// </summary>
    private void ItemDurationSerializeHandler(Utf8JsonWriter writer, ItemDuration? value)
    {
        // A null element, such as a null entry inside a Durations list, is written as JSON null.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WriteNumber(PropName_Duration, value.Duration);
        writer.WriteNumber(PropName_Step, value.Step);
        writer.WriteEndObject();
    }
}
