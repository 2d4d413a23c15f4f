#pragma warning disable CS8618, CS8669

namespace Dorroza.Settings.Server
{
    internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Returns a new array on each call, so no descriptor is shared between option sets. The
        /// size 11 must equal the number of slots filled below, and a maintainer who adds or
        /// removes a property must change the size, the slots and CapacityScheduleSerializeHandler
        /// together.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] CapacitySchedulePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[11];

            // Converter is null, so the options' converter for int is used. JsonPropertyName is
            // null, so the JSON name comes from "Capacity" after any naming policy in the options
            // is applied. The getter and setter cast the boxed object, so an instance of the wrong
            // type throws InvalidCastException.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.CapacitySchedule),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.CapacitySchedule)obj).Capacity,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.CapacitySchedule)obj).Capacity = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Capacity",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.CapacitySchedule).GetProperty("Capacity", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            // Binds the descriptor to these options, so the result belongs to this options
            // instance.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

            // Days is the type in the global namespace, not a member of Dorroza.Settings.Site. Any
            // converter for it is taken from the options, because Converter is null.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::Days>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.CapacitySchedule),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.CapacitySchedule)obj).Days,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.CapacitySchedule)obj).Days = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Days",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.CapacitySchedule).GetProperty("Days", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(global::Days), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::Days>(options, info1);

            // End occupies slot 2 and Start slot 3. Both are TimeOnly and both use the options'
            // TimeOnly converter.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.TimeOnly>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.CapacitySchedule),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.CapacitySchedule)obj).End,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.CapacitySchedule)obj).End = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "End",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.CapacitySchedule).GetProperty("End", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(global::System.TimeOnly), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.TimeOnly>(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.TimeOnly>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.CapacitySchedule),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.CapacitySchedule)obj).Start,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.CapacitySchedule)obj).Start = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Start",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.CapacitySchedule).GetProperty("Start", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(global::System.TimeOnly), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.TimeOnly>(options, info3);

            // Station is an int on CapacitySchedule, read and written directly like Capacity.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.CapacitySchedule),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.CapacitySchedule)obj).Station,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.CapacitySchedule)obj).Station = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Station",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.CapacitySchedule).GetProperty("Station", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info4);

            // Name is declared on NamedSetting, so the getter and setter cast to NamedSetting and
            // DeclaringType names NamedSetting rather than CapacitySchedule.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.NamedSetting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.NamedSetting)obj).Name,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.NamedSetting)obj).Name = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.NamedSetting).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
            // Marks Name as not nullable for both reading and writing. When the options respect
            // nullable annotations, a null Name fails on serialization and a JSON null for Name
            // fails on deserialization; otherwise these flags change nothing.
            properties[5].IsGetNullable = false;
            properties[5].IsSetNullable = false;

            // Change is a nullable Guid, so null is a valid value here and no nullability flags
            // are set after creation.
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Guid?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Change,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Change = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Change",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Change", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(global::System.Guid?), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Guid?>(options, info6);

            // Disabled and Deleted are plain bools declared on Setting. A missing JSON property
            // leaves the value the object already holds.
            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Disabled,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Disabled = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Disabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Disabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info7);

            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Deleted,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Deleted = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Deleted",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Deleted", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info8);

            // Number is an int declared on Setting. It is written through the options' int
            // converter, with NumberHandling left null so the options' setting applies.
            var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Number,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Number = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Number",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Number", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info9);

            // Updated is a DateTimeOffset declared on Setting. On this metadata path it goes
            // through the options' converter, unlike the direct write in the serialize handler.
            var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Updated,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Updated = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Updated",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Updated", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(global::System.DateTimeOffset), types: global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTimeOffset>(options, info10);

            // Order in the array follows the slot indices, from Capacity at 0 to Updated at 10.
            return properties;
        }

        /// <summary>
        /// Writes a CapacitySchedule without consulting the property descriptors. Property names
        /// come from the PropName_ members, so a change to a name here and in the descriptors must
        /// be kept in step.
        /// </summary>
        private void CapacityScheduleSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Settings.Site.CapacitySchedule? value)
        {
            // A null schedule becomes the JSON literal null instead of an object.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Numbers and bools are written directly. Days, End, Start and Change go through
            // JsonSerializer.Serialize with this context's type infos, so those converters shape
            // their output.
            writer.WriteNumber(PropName_Capacity, value.Capacity);
            writer.WritePropertyName(PropName_Days);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Days, this.Days);
            writer.WritePropertyName(PropName_End);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.End, this.TimeOnly);
            writer.WritePropertyName(PropName_Start);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Start, this.TimeOnly);
            writer.WriteNumber(PropName_Station, value.Station);
            // Utf8JsonWriter writes a JSON null when the string is null, so this line does not
            // enforce the non-null rule on Name.
            writer.WriteString(PropName_Name, value.Name);
            writer.WritePropertyName(PropName_Change);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Change, this.NullableGuid);
            writer.WriteBoolean(PropName_Disabled, value.Disabled);
            writer.WriteBoolean(PropName_Deleted, value.Deleted);
            writer.WriteNumber(PropName_Number, value.Number);
            // Writes Updated directly as a DateTimeOffset string in ISO 8601 form.
            writer.WriteString(PropName_Updated, value.Updated);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read asks Options for the type info and stores it in _ChannelLimitType. Later
        /// reads return the stored instance without another lookup.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.ChannelLimitType> ChannelLimitType
        {
            get => _ChannelLimitType ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.ChannelLimitType>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.ChannelLimitType));
        }

        /// <summary>
        /// The options are checked first for a converter they supply for ChannelLimitType, and only
        /// without one is the default info built.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.ChannelLimitType> Create_ChannelLimitType(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.ChannelLimitType>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.ChannelLimitType> jsonTypeInfo))
            {
                // The default converter is JsonStringEnumConverter, so ChannelLimitType values are
                // written and read as their names rather than as numbers.
                global::System.Text.Json.Serialization.JsonConverter converter = ExpandConverter(typeof(global::Dorroza.Settings.Site.ChannelLimitType), new global::System.Text.Json.Serialization.JsonStringEnumConverter<global::Dorroza.Settings.Site.ChannelLimitType>(), options, true);
                // ChannelLimitType is treated as a single value with no property list, because its
                // converter does all reading and writing.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::Dorroza.Settings.Site.ChannelLimitType>(options, converter);
            }
            // Records this context as the resolver that produced the info, in both branches,
            // including the one that uses an options-supplied converter.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Caches the DayPart info in _DayPart on first read, in the same way as ChannelLimitType.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.DayPart> DayPart
        {
            get => _DayPart ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.DayPart>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.DayPart));
        }

        /// <summary>
        /// Builds DayPart as an object type with properties, unless the options supply a converter
        /// for it.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.DayPart> Create_DayPart(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.DayPart>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.DayPart> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Settings.Site.DayPart>
                {
                    // Deserialization first creates an empty DayPart through the parameterless
                    // constructor, then sets properties one by one, since no parameterized creator
                    // is given.
                    ObjectCreator = static () => new global::Dorroza.Settings.Site.DayPart(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => DayPartPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.DayPart).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = DayPartSerializeHandler
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Dorroza.Settings.Site.DayPart>(options, objectInfo);
                // A default value leaves no number handling set on the type itself, so the setting
                // in the options applies to DayPart's members.
                jsonTypeInfo.NumberHandling = default;
            }
            // Set after either branch, so the info from the options and the built info are both
            // tied to this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
