/*
 * Writes Station and StationSummary objects as JSON and builds the System.Text.Json type metadata
 * for StationSummary and StationSummaryCounter. The public properties fetch that metadata from the
 * context's Options on first read and keep it. The Create_ methods build it in one of two ways.
 * They either take a type info returned by TryGetTypeInfoForRuntimeCustomConverter, or they
 * assemble object metadata whose property list comes from a PropInit method and whose writing goes
 * through a serialize handler. The handlers write each member straight to a Utf8JsonWriter in a
 * fixed order and pass some members to other type infos and list handlers of the same context, so
 * names and order have to stay in step with the PropInit arrays.
 */
#pragma warning disable CS0162, CS0219, IDE0059, IDE0060, CA1018, CA1812, SYSLIB1224
namespace Dorroza.Settings.Server
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Text.Encodings.Web;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    
    /// <summary>
    /// Source-generated <see cref="JsonSerializerContext"/>.
    /// </summary>
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes a Station as one JSON object by calling the writer directly for each member
        /// rather than walking per-property metadata. Names come from the PropName_ fields and the
        /// order is the order of the calls: Station-specific members first, then Name, Change,
        /// Disabled, Deleted, Number and Updated. Adding, removing or renaming a Station member
        /// needs a matching line here.
        /// </summary>
        private void StationSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Settings.Site.Station value)
        {
            // A null Station is written as the JSON literal null, and nothing else is written for
            // it.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // Every member below is written unconditionally, so a member holding its default value
            // (false, 0 or null) still appears in the output.
            writer.WriteStartObject();
            writer.WriteBoolean(PropName_ActionableButtonsVisible, value.ActionableButtonsVisible);
            writer.WriteBoolean(PropName_ApproveFinishesMakeItems, value.ApproveFinishesMakeItems);
            writer.WriteBoolean(PropName_AutoStartItemsFromOtherStations, value.AutoStartItemsFromOtherStations);
            writer.WriteBoolean(PropName_CancelVisible, value.CancelVisible);

            writer.WritePropertyName(PropName_Capacity);
            // Capacity is a nullable int, so it goes through the NullableInt32 type info, which
            // writes either a number or null. The name has to be written first because Serialize
            // writes only the value.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Capacity, NullableInt32);

            writer.WritePropertyName(PropName_DestinationFilters);
            // The list value is written by this context's own Int32 list handler, which fills the
            // value slot after the name just written.
            ListInt32SerializeHandler(writer, value.DestinationFilters);
            writer.WriteBoolean(PropName_DestinationVisible, value.DestinationVisible);
            writer.WriteBoolean(PropName_ExpoItemsVisible, value.ExpoItemsVisible);

            writer.WritePropertyName(PropName_FilterDefault);
            // FilterDefault is handed to the StatusFilterType type info, so its JSON form is
            // decided by that type info and not here.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.FilterDefault, StatusFilterType);
            writer.WriteBoolean(PropName_FilterAllVisible, value.FilterAllVisible);
            writer.WriteBoolean(PropName_FilterStartsWithVisible, value.FilterStartsWithVisible);
            writer.WriteBoolean(PropName_FilterInProgressVisible, value.FilterInProgressVisible);
            writer.WriteBoolean(PropName_IsVirtual, value.IsVirtual);
            writer.WriteBoolean(PropName_ItemNumberVisible, value.ItemNumberVisible);
            writer.WriteBoolean(PropName_ItemTimerVisible, value.ItemTimerVisible);
            writer.WriteBoolean(PropName_MetricsEnabled, value.MetricsEnabled);
            writer.WriteBoolean(PropName_PredictionIndicatorVisible, value.PredictionIndicatorVisible);

            writer.WritePropertyName(PropName_Printer);
            // Printer, PrintTemplate, ReleasedItems and StationSummary all follow the same two
            // steps as Capacity: the name, then a nullable-int value that may come out as null.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Printer, NullableInt32);

            writer.WritePropertyName(PropName_PrintTemplate);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.PrintTemplate, NullableInt32);
            // ReactionTime is written with WriteNumber as a plain JSON number next to its name in
            // a single call.
            writer.WriteNumber(PropName_ReactionTime, value.ReactionTime);

            writer.WritePropertyName(PropName_ReleasedItems);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.ReleasedItems, NullableInt32);
            writer.WriteBoolean(PropName_AutoFinishInProgressMakeItems, value.AutoFinishInProgressMakeItems);
            writer.WriteBoolean(PropName_RequiresAllItemsApproved, value.RequiresAllItemsApproved);

            writer.WritePropertyName(PropName_StationSummary);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.StationSummary, NullableInt32);

            writer.WritePropertyName(PropName_Type);
            // Type is serialized through this context's StationType type info instead of a static
            // field, and it is the only member read through this.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Type, this.StationType);
            // Utf8JsonWriter writes a null string as JSON null, so a Station without a Name still
            // gets the Name property, with a null value.
            writer.WriteString(PropName_Name, value.Name);

            writer.WritePropertyName(PropName_Change);
            // Change is a nullable Guid; through NullableGuid it becomes a GUID string or null.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Change, NullableGuid);
            writer.WriteBoolean(PropName_Disabled, value.Disabled);
            writer.WriteBoolean(PropName_Deleted, value.Deleted);
            writer.WriteNumber(PropName_Number, value.Number);
            // WriteString with a DateTimeOffset writes it as an ISO 8601 string that keeps the
            // offset.
            writer.WriteString(PropName_Updated, value.Updated);
            // Closes the object opened above; the null case returned before any object was opened,
            // so start and end always pair up.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StationSummary> StationSummary
        {
            // The first read asks Options for the StationSummary type info and stores it in the
            // property's backing field, and later reads return that stored instance without
            // another lookup. The cast relies on Options returning the generic JsonTypeInfo for
            // this type.
            get => field ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StationSummary>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.StationSummary));
        }

        /// <summary>
        /// Builds the StationSummary metadata for the given options. If
        /// TryGetTypeInfoForRuntimeCustomConverter supplies a type info, that one is used and none
        /// of the object metadata below is built; either way the result is tagged with this context
        /// before it is returned.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StationSummary> Create_StationSummary(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.StationSummary>(options, out JsonTypeInfo<global::Dorroza.Settings.Site.StationSummary>? jsonTypeInfo))
            {
                // Describes how to create, fill and write a StationSummary when no type info was
                // supplied by the check above.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Settings.Site.StationSummary>
                {
                    // No parameterized creator and no constructor-parameter metadata are given, so
                    // reading always constructs an empty StationSummary and then assigns each
                    // property through its setter. The property initializer ignores its argument
                    // and captures options, which puts off building the property list until the
                    // library asks for it.
                    ObjectCreator = static () => new global::Dorroza.Settings.Site.StationSummary(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => StationSummaryPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.StationSummary).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = StationSummarySerializeHandler
                };
    
                // CreateObjectInfo combines the options and the values above into the JsonTypeInfo
                // for StationSummary.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Dorroza.Settings.Site.StationSummary>(options, objectInfo);
                // A null NumberHandling sets no type-level override, so number handling falls back
                // to what the options say.
                jsonTypeInfo.NumberHandling = null;
            }
    
            // Records this context as the resolver that produced the type info, on both the
            // supplied and the newly built path.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns the StationSummary property metadata. Counters is declared on StationSummary,
        /// Name on NamedSetting, and Change, Disabled, Deleted, Number and Updated on Setting. The
        /// getters and setters cast the object to that declaring type, so they depend on
        /// StationSummary inheriting those types.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] StationSummaryPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Seven slots, one for each entry filled below; a new property needs a larger array
            // and the next free index.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[7];
    
            // Counters has no custom converter, no ignore condition and no JSON name override, so
            // the name Counters is used as is.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::Dorroza.Settings.Site.StationSummaryCounter>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.StationSummary),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.StationSummary)obj).Counters,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.StationSummary)obj).Counters = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Counters",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.StationSummary).GetProperty("Counters", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(global::System.Collections.Generic.List<global::Dorroza.Settings.Site.StationSummaryCounter>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // CreatePropertyInfo binds these values to options. The AttributeProviderFactory above
            // finds the reflected property by name, binding flags and exact return type, so a
            // renamed or retyped property would make that lookup return null.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Counters is marked non-nullable for both reading and writing, which matches the
            // null-forgiving value! in its setter. When the options enforce nullable annotations,
            // a null Counters is rejected instead of being assigned or written.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;
    
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.NamedSetting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.NamedSetting)obj).Name,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.NamedSetting)obj).Name = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Name",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.NamedSetting).GetProperty("Name", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Name is the only other property given these non-nullable marks, even though its
            // value type is declared as string?.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;
    
            // Change is a nullable Guid, so no nullability marks are set and null stays a valid
            // value when reading or writing.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.Guid>>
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
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Change", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(global::System.Nullable<global::System.Guid>), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Change, Disabled, Deleted, Number and Updated get no IsGetNullable or IsSetNullable
            // settings and are left as CreatePropertyInfo made them.
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
    
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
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
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Disabled", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Disabled and Deleted are plain bools on Setting and are read and written as true or
            // false.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);
    
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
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
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Deleted", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);
    
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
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
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Number", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Number is an int with no NumberHandling of its own, so whether it may be read from a
            // quoted string depends on the options.
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);
    
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTimeOffset>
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
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Updated", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, returnType: typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            // Updated is a DateTimeOffset; it fills the last slot, index 6, which is why the array
            // was sized to seven.
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);
    
            // The array order here is the same as the write order in
            // StationSummarySerializeHandler.
            return properties;
        }

        /// <summary>
        /// Writes a StationSummary as one object in the order Counters, Name, Change, Disabled,
        /// Deleted, Number and Updated, which matches the entries of StationSummaryPropInit.
        /// </summary>
        private void StationSummarySerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Settings.Site.StationSummary value)
        {
            // A null StationSummary becomes the JSON literal null, and the method returns before
            // any object is opened.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WritePropertyName(PropName_Counters);
            // Counters is written by this context's list handler for StationSummaryCounter, which
            // fills the value slot after the name.
            ListStationSummaryCounterSerializeHandler(writer, value.Counters);
            writer.WriteString(PropName_Name, value.Name);

            writer.WritePropertyName(PropName_Change);
            // As in the Station handler, Change goes through NullableGuid and comes out as a GUID
            // string or null.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Change, NullableGuid);
            writer.WriteBoolean(PropName_Disabled, value.Disabled);
            writer.WriteBoolean(PropName_Deleted, value.Deleted);
            writer.WriteNumber(PropName_Number, value.Number);
            // Updated is written as an ISO 8601 string with its offset, just before the object is
            // closed.
            writer.WriteString(PropName_Updated, value.Updated);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StationSummaryCounter> StationSummaryCounter
        {
            // Same pattern as the StationSummary property: the first read resolves the
            // StationSummaryCounter type info through Options and stores it, and later reads reuse
            // it.
            get => field ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StationSummaryCounter>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.StationSummaryCounter));
        }

        /// <summary>
        /// Builds the StationSummaryCounter metadata in the same way as Create_StationSummary. The
        /// properties come from StationSummaryCounterPropInit and writing goes through
        /// StationSummaryCounterSerializeHandler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StationSummaryCounter> Create_StationSummaryCounter(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A type info supplied here skips the object metadata below but is still tagged with
            // this context.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Dorroza.Settings.Site.StationSummaryCounter>(options, out JsonTypeInfo<global::Dorroza.Settings.Site.StationSummaryCounter>? jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Dorroza.Settings.Site.StationSummaryCounter>
                {
                    // Reading creates StationSummaryCounter instances with the parameterless
                    // constructor only and then sets their properties, with the property list
                    // built on demand from the captured options.
                    ObjectCreator = static () => new global::Dorroza.Settings.Site.StationSummaryCounter(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => StationSummaryCounterPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.StationSummaryCounter).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = StationSummaryCounterSerializeHandler
                };
    
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::Dorroza.Settings.Site.StationSummaryCounter>(options, objectInfo);
                // Number handling is left to the options, with no type-level override for
                // StationSummaryCounter.
                jsonTypeInfo.NumberHandling = null;
            }
    
            // Marks this context as the resolver that produced the StationSummaryCounter type info
            // before it is returned.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
