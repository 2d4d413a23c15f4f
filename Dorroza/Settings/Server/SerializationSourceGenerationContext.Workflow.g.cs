#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable assigned but never used

#nullable disable annotations // Compiler syntax added in C# 8.0

namespace Dorroza.Settings.Server
{
    using System;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Linq.Expressions;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Converters;
    using global::System.Text.Json.Serialization.Metadata;
    using global::Dorroza.Settings.Site;
    using global::Dorroza.PrinterConfiguration;
    using global::Dorroza.Messaging;

    [JsonSerializable(typeof(global::Dorroza.Settings.Site.SettingsRequest))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.SettingsResult))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.ButtonConfig))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.Capacity))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.CapacitySchedule))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.DayPart))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.Destination))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.DestinationPrintTrigger))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.DeviceSettings))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.Integration))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.ChannelLimitType))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.IPEndpoint))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.Item))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.ItemDuration))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.ItemGroup))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.ItemFormat))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.KeyIngredient))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.KeyIngredientItem))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.Mapping))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.MappingProperty))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.MappingValueType))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.OrderingChannel))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.Path))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.PrinterProfile))]
    [JsonSerializable(typeof(global::Dorroza.PrinterConfiguration.BuzzerSound))]
    [JsonSerializable(typeof(global::Dorroza.PrinterConfiguration.PaperRemovalStandBy))]
    [JsonSerializable(typeof(global::Dorroza.PrinterConfiguration.SelectBuzzer))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.PrintConfig))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.Printer))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.PrinterType))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.PrintTemplate))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.Priority))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.Reason))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.ServiceItem))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.ServiceItemTrigger))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.Station))]
    [JsonSerializable(typeof(StationType))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.StationSummary))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.StationSummaryCounter))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.Step))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.StepDestinationStation))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.StepDistributionType))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.StepPrintTrigger))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.SystemSettings))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.GuestMessage))]
    [JsonSerializable(typeof(global::Dorroza.Messaging.TextTrigger))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.Threshold))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.Workflow))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.WorkflowDuration))]
    [JsonSerializable(typeof(global::Dorroza.Settings.Site.WorkflowTarget))]
    [JsonSourceGenerationOptions(JsonSerializerDefaults.General, UseStringEnumConverter = true)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.14.21808")]
    internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] WorkflowPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[13];

            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<int>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Workflow),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Workflow)obj).Destinations,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Workflow)obj).Destinations = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Destinations",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Workflow).GetProperty("Destinations", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Collections.Generic.List<int>), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<int>>(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::Dorroza.Settings.Site.WorkflowDuration>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Workflow),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Workflow)obj).Durations,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Workflow)obj).Durations = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Durations",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Workflow).GetProperty("Durations", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Collections.Generic.List<global::Dorroza.Settings.Site.WorkflowDuration>), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::Dorroza.Settings.Site.WorkflowDuration>>(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Workflow),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Workflow)obj).ExcludeFromTiming,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Workflow)obj).ExcludeFromTiming = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ExcludeFromTiming",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Workflow).GetProperty("ExcludeFromTiming", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<int>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Workflow),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Workflow)obj).ItemGroup,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Workflow)obj).ItemGroup = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ItemGroup",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Workflow).GetProperty("ItemGroup", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Nullable<int>), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<int>>(options, info3);

            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Workflow),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Workflow)obj).LimitedByDestination,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Workflow)obj).LimitedByDestination = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LimitedByDestination",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Workflow).GetProperty("LimitedByDestination", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info4);

            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<int>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Workflow),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Workflow)obj).Path,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Workflow)obj).Path = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Path",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Workflow).GetProperty("Path", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Nullable<int>), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<int>>(options, info5);

            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::Dorroza.Settings.Site.WorkflowTarget>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Workflow),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Workflow)obj).Target,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Workflow)obj).Target = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Target",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Workflow).GetProperty("Target", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::Dorroza.Settings.Site.WorkflowTarget), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::Dorroza.Settings.Site.WorkflowTarget>(options, info6);

            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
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
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.NamedSetting).GetProperty("Name", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info7);
            properties[7].IsGetNullable = false;
            properties[7].IsSetNullable = false;

            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.Guid>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Change,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Change = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Change",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Change", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Nullable<global::System.Guid>), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.Guid>>(options, info8);

            var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Disabled,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Disabled = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Disabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Disabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info9);

            var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Deleted,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Deleted = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Deleted",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Deleted", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info10);

            var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Number,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Number = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Number",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Number", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info11);

            var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTimeOffset>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::Dorroza.Settings.Site.Setting),
                Converter = null,
                Getter = static obj => ((global::Dorroza.Settings.Site.Setting)obj).Updated,
                Setter = static (obj, value) => ((global::Dorroza.Settings.Site.Setting)obj).Updated = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Updated",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Updated", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.DateTimeOffset), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
            };
            properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTimeOffset>(options, info12);

            return properties;
        }
        private void WorkflowSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::Dorroza.Settings.Site.Workflow? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WritePropertyName(PropName_Destinations);
            ListInt32SerializeHandler(writer, value.Destinations);

            writer.WritePropertyName(PropName_Durations);
            ListWorkflowDurationSerializeHandler(writer, value.Durations);

            writer.WriteBoolean(PropName_ExcludeFromTiming, value.ExcludeFromTiming);

            writer.WritePropertyName(PropName_ItemGroup);
            JsonSerializer.Serialize(writer, value.ItemGroup, NullableInt32);

            writer.WriteBoolean(PropName_LimitedByDestination, value.LimitedByDestination);

            writer.WritePropertyName(PropName_Path);
            JsonSerializer.Serialize(writer, value.Path, NullableInt32);

            writer.WritePropertyName(PropName_Target);
            JsonSerializer.Serialize(writer, value.Target, WorkflowTarget);

            writer.WriteString(PropName_Name, value.Name);

            writer.WritePropertyName(PropName_Change);
            JsonSerializer.Serialize(writer, value.Change, NullableGuid);

            writer.WriteBoolean(PropName_Disabled, value.Disabled);

            writer.WriteBoolean(PropName_Deleted, value.Deleted);

            writer.WriteNumber(PropName_Number, value.Number);

            writer.WriteString(PropName_Updated, value.Updated);

            writer.WriteEndObject();
        }

        /// <summary>Metadata about the <see cref="global::Dorroza.Settings.Site.WorkflowDuration"/> type.</summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.WorkflowDuration> WorkflowDuration { get => _WorkflowDuration ?? (_WorkflowDuration = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.WorkflowDuration>)Options.GetTypeInfo(typeof(global::Dorroza.Settings.Site.WorkflowDuration))); }
    }
}
