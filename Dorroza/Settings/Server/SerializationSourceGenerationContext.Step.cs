#pragma warning disable IL2026, IL3050

using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Dorroza.Settings.Site;

namespace Dorroza.Settings.Server;

internal partial class SerializationSourceGenerationContext : JsonSerializerContext {
	/// <summary>
	/// Returns one JsonPropertyInfo per serialized member, at indexes 0 to 11. The array size must
	/// match the number of entries filled, so adding a property means growing it and filling a new
	/// index. Entry order is the order members appear in JSON written from this metadata, and it
	/// mirrors StepSerializeHandler. Each Getter and Setter takes the instance as object and casts
	/// it, so an object that is not of the declaring type throws InvalidCastException.
	/// </summary>
	private static JsonPropertyInfo[] StepPropInit(JsonSerializerOptions options) {
		var properties = new JsonPropertyInfo[12];

		// Converter is left null, so the serializer takes the StepDistributionType converter from
		// the options. JsonPropertyName is left null, so the key comes from PropertyName and still
		// passes through any naming policy on the options. AttributeProviderFactory looks the
		// property up by name, binding flags and exact type only when its attributes are asked
		// for.
		JsonPropertyInfoValues<StepDistributionType> info0 = new()
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(Step),
				Converter = null,
				Getter = static obj => ((Step)obj).DistributionType,
				Setter = static (obj, value) => ((Step)obj).DistributionType = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "DistributionType",
				JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(Step).GetProperty("DistributionType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(StepDistributionType), Array.Empty<Type>(), null)
			};
		properties[0] = JsonMetadataServices.CreatePropertyInfo<StepDistributionType>(options, info0);
		JsonPropertyInfoValues<PrintTrigger> info1 = new()
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(Step),
				Converter = null,
				Getter = static obj => ((Step)obj).PrintTrigger,
				Setter = static (obj, value) => ((Step)obj).PrintTrigger = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "PrintTrigger",
				JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(Step).GetProperty("PrintTrigger", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(PrintTrigger), Array.Empty<Type>(), null)
			};
		properties[1] = JsonMetadataServices.CreatePropertyInfo<PrintTrigger>(options, info1);
		// Station is a nullable int, so a step with no station is written and read as JSON null
		// rather than zero.
		JsonPropertyInfoValues<int?> info2 = new()
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(Step),
				Converter = null,
				Getter = static obj => ((Step)obj).Station,
				Setter = static (obj, value) => ((Step)obj).Station = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "Station",
				JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(Step).GetProperty("Station", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int?), Array.Empty<Type>(), null)
			};
		properties[2] = JsonMetadataServices.CreatePropertyInfo<int?>(options, info2);
		JsonPropertyInfoValues<StationType> info3 = new()
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(Step),
				Converter = null,
				Getter = static obj => ((Step)obj).StationType,
				Setter = static (obj, value) => ((Step)obj).StationType = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "StationType",
				JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(Step).GetProperty("StationType", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(StationType), Array.Empty<Type>(), null)
			};
		properties[3] = JsonMetadataServices.CreatePropertyInfo<StationType>(options, info3);
		JsonPropertyInfoValues<List<int>?> info4 = new()
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(Step),
				Converter = null,
				Getter = static obj => ((Step)obj).BalancedStations,
				Setter = static (obj, value) => ((Step)obj).BalancedStations = value,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "BalancedStations",
				JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(Step).GetProperty("BalancedStations", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(List<int>), Array.Empty<Type>(), null)
			};
		properties[4] = JsonMetadataServices.CreatePropertyInfo<List<int>?>(options, info4);
		// Marking both directions non-nullable matters when the options respect nullable
		// annotations. In that case, writing a null list or reading a JSON null into this property
		// throws a JsonException instead of passing null through.
		properties[4].IsGetNullable = false;
		properties[4].IsSetNullable = false;
		JsonPropertyInfoValues<List<StepDestinationStation>?> info5 = new()
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(Step),
				Converter = null,
				Getter = static obj => ((Step)obj).DestinationStations!,
				Setter = static (obj, value) => ((Step)obj).DestinationStations = value!,
				IgnoreCondition = default,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = default,
				PropertyName = "DestinationStations",
				JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(Step).GetProperty("DestinationStations", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(List<StepDestinationStation>), Array.Empty<Type>(), null),
			};
		properties[5] = JsonMetadataServices.CreatePropertyInfo<List<StepDestinationStation>?>(options, info5);
		properties[5].IsGetNullable = false;
		properties[5].IsSetNullable = false;
		// From here on the entries describe members declared on the settings base types.
		// DeclaringType names the type that owns the property and the lambdas cast to it, so the
		// same Step instance is read as a NamedSetting or a Setting.
		JsonPropertyInfoValues<string?> info6 = new()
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
                AttributeProviderFactory = () => typeof(NamedSetting).GetProperty("Name", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null)
			};
		properties[6] = JsonMetadataServices.CreatePropertyInfo<string?>(options, info6);
		properties[6].IsGetNullable = false;
		properties[6].IsSetNullable = false;
		// Change is a nullable Guid, so with no value it is written as JSON null rather than an
		// empty Guid.
		JsonPropertyInfoValues<Guid?> info7 = new()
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
                AttributeProviderFactory = () => typeof(Setting).GetProperty("Change", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(Guid?), Array.Empty<Type>(), null)
			};
		properties[7] = JsonMetadataServices.CreatePropertyInfo<Guid?>(options, info7);
		JsonPropertyInfoValues<bool> info8 = new()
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
                AttributeProviderFactory = () => typeof(Setting).GetProperty("Disabled", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
			};
		properties[8] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info8);
		JsonPropertyInfoValues<bool> info9 = new()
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
                AttributeProviderFactory = () => typeof(Setting).GetProperty("Deleted", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null)
			};
		properties[9] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info9);
		JsonPropertyInfoValues<int> info10 = new()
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
                AttributeProviderFactory = () => typeof(Setting).GetProperty("Number", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), Array.Empty<Type>(), null)
			};
		properties[10] = JsonMetadataServices.CreatePropertyInfo<int>(options, info10);
		// Updated is a DateTimeOffset, so the offset survives a round trip along with the time.
		JsonPropertyInfoValues<DateTimeOffset> info11 = new()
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
                AttributeProviderFactory = () => typeof(Setting).GetProperty("Updated", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(DateTimeOffset), Array.Empty<Type>(), null)
			};
		properties[11] = JsonMetadataServices.CreatePropertyInfo<DateTimeOffset>(options, info11);
		return properties;
	}

	/// <summary>
	/// Writes a Step as one JSON object, emitting every property unconditionally and in the same
	/// order as StepPropInit, nulls included. Key names come only from the PropName_ fields, and
	/// options such as DefaultIgnoreCondition have no say here because nothing is skipped. Any
	/// change to Step's members has to be made both here and in StepPropInit.
	/// </summary>
	private void StepSerializeHandler(Utf8JsonWriter writer, Step? value) {
		// A null Step becomes a bare JSON null. Returning straight after it leaves no object open
		// on the writer.
		if (value is null) {
			writer.WriteNullValue();
			return;
		}

		writer.WriteStartObject();

		writer.WritePropertyName(PropName_DistributionType);
		// Enum and nullable values go through JsonSerializer with the context's own JsonTypeInfo
		// properties, so their converters from the options apply just as on the metadata path.
		JsonSerializer.Serialize(writer, value.DistributionType, StepDistributionType);
		writer.WritePropertyName(PropName_PrintTrigger);
		JsonSerializer.Serialize(writer, value.PrintTrigger, PrintTrigger);
		writer.WritePropertyName(PropName_Station);
		JsonSerializer.Serialize(writer, value.Station, NullableInt32);
		writer.WritePropertyName(PropName_StationType);
		JsonSerializer.Serialize(writer, value.StationType, StationType);
		writer.WritePropertyName(PropName_BalancedStations);
		// Lists are written by their dedicated handlers rather than JsonSerializer, which keeps
		// the nested arrays on the direct-write path.
		ListInt32SerializeHandler(writer, value.BalancedStations);
		writer.WritePropertyName(PropName_DestinationStations);
		ListStepDestinationStationSerializeHandler(writer, value.DestinationStations!);
		// Name is read through a NamedSetting cast and written inline. If it is null, WriteString
		// emits a JSON null.
		writer.WriteString(PropName_Name, ((NamedSetting)value).Name!);
		writer.WritePropertyName(PropName_Change);
		JsonSerializer.Serialize(writer, ((Setting)value).Change, NullableGuid);
		// Booleans and the number go straight to the writer, so no converter from the options
		// takes part.
		writer.WriteBoolean(PropName_Disabled, ((Setting)value).Disabled);
		writer.WriteBoolean(PropName_Deleted, ((Setting)value).Deleted);
		writer.WriteNumber(PropName_Number, ((Setting)value).Number);
		// WriteString formats the DateTimeOffset in ISO 8601, including its offset.
		writer.WriteString(PropName_Updated, ((Setting)value).Updated);

		writer.WriteEndObject();
	}

	/// <summary>
	/// Gets the <see cref="JsonTypeInfo"/> for <see cref="Dorroza.Settings.Site.StepDestinationStation"/>.
	/// </summary>
	public JsonTypeInfo<StepDestinationStation> StepDestinationStation => _StepDestinationStation ??= (JsonTypeInfo<StepDestinationStation>)Options.GetTypeInfo(typeof(StepDestinationStation))!;
}
