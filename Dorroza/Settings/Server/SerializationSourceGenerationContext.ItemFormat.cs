/*
 * Supplies System.Text.Json metadata for Site.ItemFormat and Site.ItemGroup as part of the partial
 * serializer context. Each public property asks Options for its type's info once and caches the
 * result. The Create_ methods build that info in one of two ways: from a converter registered in
 * the options at runtime, or from an object description whose property list comes lazily from
 * ItemFormatPropInit. ItemFormatSerializeHandler writes an ItemFormat directly in a fixed order,
 * so it and the property list must change together. ItemFormat's metadata covers its own five
 * properties, Name from Site.NamedSetting and five properties from Site.Setting.
 */
#pragma warning disable CS8669
#pragma warning disable SYSLIB1033

using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Dorroza.Settings.Server;

internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    public JsonTypeInfo<Site.ItemFormat> ItemFormat
    {
        // Goes through Options.GetTypeInfo instead of building metadata itself, so the options'
        // resolver chain decides what comes back. The ??= means only the first read does the
        // lookup; later reads return the cached instance.
        get => _ItemFormat ??= (JsonTypeInfo<Site.ItemFormat>)Options.GetTypeInfo(typeof(Site.ItemFormat));
    }

    /// <summary>
    /// Builds the Site.ItemFormat metadata for the given options. It takes one of two paths, and
    /// both end by stamping this context as the originating resolver.
    /// </summary>
    private JsonTypeInfo<Site.ItemFormat> Create_ItemFormat(JsonSerializerOptions options)
    {
        // When the options register a custom converter for ItemFormat, this returns type info
        // wrapping that converter. The object description below is then skipped entirely,
        // including the direct serialize handler.
        if (!TryGetTypeInfoForRuntimeCustomConverter<Site.ItemFormat>(options, out JsonTypeInfo<Site.ItemFormat> jsonTypeInfo))
        {
            // ItemFormat is created through its parameterless constructor and then filled through
            // property setters, since no parameterized constructor is given.
            // PropertyMetadataInitializer is a lambda, so the eleven-entry property array is only
            // built when the serializer first asks for properties.
            JsonObjectInfoValues<Site.ItemFormat> objectInfo = new JsonObjectInfoValues<Site.ItemFormat>
            {
                ObjectCreator = () => new Site.ItemFormat(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => ItemFormatPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(Site.ItemFormat).GetConstructor(
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                    null,
                    Array.Empty<Type>(),
                    null),
                SerializeHandler = ItemFormatSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            // Null leaves number handling to whatever the options specify, rather than fixing it
            // for this type.
            jsonTypeInfo.NumberHandling = null;
        }

        // Runs on both paths, so even converter-backed info reports this context as the resolver
        // that produced it.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Returns eleven property descriptions in a fixed order. Indices 0 to 4 are ItemFormat's own
    /// members, index 5 is Name declared on Site.NamedSetting, and indices 6 to 10 are declared on
    /// Site.Setting. Each getter and setter casts the incoming object to that declaring type.
    /// Adding a property means raising the array size, filling the new slot here and adding a
    /// matching write in ItemFormatSerializeHandler.
    /// </summary>
    private static JsonPropertyInfo[] ItemFormatPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] properties = new JsonPropertyInfo[11];

        // Every entry leaves Converter, IgnoreCondition and NumberHandling null, so the converter
        // for the declared type and the option defaults apply. A null JsonPropertyName means the
        // JSON name starts from PropertyName, with any naming policy in the options applied to it.
        // AttributeProviderFactory finds the property by name and exact type through reflection,
        // and only when attributes are actually requested.
        JsonPropertyInfoValues<bool> info0 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Site.ItemFormat),
            Converter = null,
            Getter = static obj => ((Site.ItemFormat)obj).HighlightItem,
            Setter = static (obj, value) => ((Site.ItemFormat)obj).HighlightItem = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "HighlightItem",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Site.ItemFormat).GetProperty(
                "HighlightItem",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                typeof(bool),
                Array.Empty<Type>(),
                null)
        };

        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

        // Label gets no nullability override, unlike Name below, so a null Label is accepted when
        // reading and writing.
        JsonPropertyInfoValues<string> info1 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Site.ItemFormat),
            Converter = null,
            Getter = static obj => ((Site.ItemFormat)obj).Label,
            Setter = static (obj, value) => ((Site.ItemFormat)obj).Label = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Label",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Site.ItemFormat).GetProperty(
                "Label",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                typeof(string),
                Array.Empty<Type>(),
                null)
        };

        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
        JsonPropertyInfoValues<bool> info2 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Site.ItemFormat),
            Converter = null,
            Getter = static obj => ((Site.ItemFormat)obj).HighlightModifier,
            Setter = static (obj, value) => ((Site.ItemFormat)obj).HighlightModifier = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "HighlightModifier",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Site.ItemFormat).GetProperty(
                "HighlightModifier",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                typeof(bool),
                Array.Empty<Type>(),
                null)
        };

        properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
        // This ItemGroup is an int property of ItemFormat and is read and written as a JSON
        // number. It is separate from the Site.ItemGroup type described at the end of this file.
        JsonPropertyInfoValues<int> info3 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Site.ItemFormat),
            Converter = null,
            Getter = static obj => ((Site.ItemFormat)obj).ItemGroup,
            Setter = static (obj, value) => ((Site.ItemFormat)obj).ItemGroup = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ItemGroup",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Site.ItemFormat).GetProperty(
                "ItemGroup",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                typeof(int),
                Array.Empty<Type>(),
                null)
        };

        properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
        JsonPropertyInfoValues<bool> info4 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Site.ItemFormat),
            Converter = null,
            Getter = static obj => ((Site.ItemFormat)obj).ShowModifierOnExpo,
            Setter = static (obj, value) => ((Site.ItemFormat)obj).ShowModifierOnExpo = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ShowModifierOnExpo",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Site.ItemFormat).GetProperty(
                "ShowModifierOnExpo",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                typeof(bool),
                Array.Empty<Type>(),
                null)
        };

        properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
        // Name is declared on Site.NamedSetting, so its getter and setter cast to that type rather
        // than to ItemFormat.
        JsonPropertyInfoValues<string> info5 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Site.NamedSetting),
            Converter = null,
            Getter = static obj => ((Site.NamedSetting)obj).Name,
            Setter = static (obj, value) => ((Site.NamedSetting)obj).Name = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Name",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Site.NamedSetting).GetProperty(
                "Name",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                typeof(string),
                Array.Empty<Type>(),
                null)
        };

        JsonPropertyInfo info5Property = JsonMetadataServices.CreatePropertyInfo(options, info5);
        // Marks Name as non-nullable in both directions. When the options enforce nullable
        // annotations, a null Name is then rejected on write and on read, while Label stays
        // permissive.
        info5Property.IsGetNullable = false;
        info5Property.IsSetNullable = false;
        properties[5] = info5Property;
        // Change is a nullable Guid, so the JSON value is either null or a GUID string.
        JsonPropertyInfoValues<Guid?> info6 = new JsonPropertyInfoValues<Guid?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Site.Setting),
            Converter = null,
            Getter = static obj => ((Site.Setting)obj).Change,
            Setter = static (obj, value) => ((Site.Setting)obj).Change = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Change",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Site.Setting).GetProperty(
                "Change",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                typeof(Guid?),
                Array.Empty<Type>(),
                null)
        };

        properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);
        JsonPropertyInfoValues<bool> info7 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Site.Setting),
            Converter = null,
            Getter = static obj => ((Site.Setting)obj).Disabled,
            Setter = static (obj, value) => ((Site.Setting)obj).Disabled = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Disabled",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Site.Setting).GetProperty(
                "Disabled",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                typeof(bool),
                Array.Empty<Type>(),
                null)
        };

        properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);
        JsonPropertyInfoValues<bool> info8 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Site.Setting),
            Converter = null,
            Getter = static obj => ((Site.Setting)obj).Deleted,
            Setter = static (obj, value) => ((Site.Setting)obj).Deleted = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Deleted",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Site.Setting).GetProperty(
                "Deleted",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                typeof(bool),
                Array.Empty<Type>(),
                null)
        };

        properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);
        JsonPropertyInfoValues<int> info9 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Site.Setting),
            Converter = null,
            Getter = static obj => ((Site.Setting)obj).Number,
            Setter = static (obj, value) => ((Site.Setting)obj).Number = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Number",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Site.Setting).GetProperty(
                "Number",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                typeof(int),
                Array.Empty<Type>(),
                null)
        };

        properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);
        // Updated is a non-nullable DateTimeOffset, so a JSON null cannot be assigned to it.
        JsonPropertyInfoValues<DateTimeOffset> info10 = new JsonPropertyInfoValues<DateTimeOffset>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(Site.Setting),
            Converter = null,
            Getter = static obj => ((Site.Setting)obj).Updated,
            Setter = static (obj, value) => ((Site.Setting)obj).Updated = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Updated",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(Site.Setting).GetProperty(
                "Updated",
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                typeof(DateTimeOffset),
                Array.Empty<Type>(),
                null)
        };

        // Index 10 is the last slot, matching the array size of 11 declared at the top.
        properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);
        return properties;
    }

    /// <summary>
    /// Writes an ItemFormat straight to the writer without consulting the property array. The order
    /// is the same: the five ItemFormat members, then Name, then the five Setting members. The
    /// names come from the PropName_ fields, so renaming a property means updating both this method
    /// and ItemFormatPropInit.
    /// </summary>
    private void ItemFormatSerializeHandler(Utf8JsonWriter writer, Site.ItemFormat? value)
    {
        // A null ItemFormat becomes a bare JSON null rather than an empty object.
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        writer.WriteBoolean(PropName_HighlightItem, value.HighlightItem);
        // Utf8JsonWriter.WriteString writes a JSON null when Label is null, so the property is
        // still emitted.
        writer.WriteString(PropName_Label, value.Label);
        writer.WriteBoolean(PropName_HighlightModifier, value.HighlightModifier);
        writer.WriteNumber(PropName_ItemGroup, value.ItemGroup);
        writer.WriteBoolean(PropName_ShowModifierOnExpo, value.ShowModifierOnExpo);
        writer.WriteString(PropName_Name, value.Name);
        // Change has no direct writer overload for a nullable Guid. The name is written first,
        // then the value is delegated to the NullableGuid type info, which writes either null or
        // the GUID.
        writer.WritePropertyName(PropName_Change);
        JsonSerializer.Serialize(writer, value.Change, NullableGuid);
        writer.WriteBoolean(PropName_Disabled, value.Disabled);
        writer.WriteBoolean(PropName_Deleted, value.Deleted);
        writer.WriteNumber(PropName_Number, value.Number);
        // The DateTimeOffset overload writes an ISO 8601 string that keeps the offset, for example
        // a value at 09:30 with offset +02:00 keeps the +02:00 suffix.
        writer.WriteString(PropName_Updated, value.Updated);
        writer.WriteEndObject();
    }

    public JsonTypeInfo<Site.ItemGroup> ItemGroup
    {
        // Same cache-on-first-read pattern as ItemFormat, here for the Site.ItemGroup type.
        get => _ItemGroup ??= (JsonTypeInfo<Site.ItemGroup>)Options.GetTypeInfo(typeof(Site.ItemGroup));
    }

    /// <summary>
    /// Mirrors Create_ItemFormat for Site.ItemGroup. A runtime converter in the options takes
    /// precedence; otherwise the type is built from its parameterless constructor with a lazily
    /// built property list from ItemGroupPropInit.
    /// </summary>
    private JsonTypeInfo<Site.ItemGroup> Create_ItemGroup(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<Site.ItemGroup>(options, out JsonTypeInfo<Site.ItemGroup> jsonTypeInfo))
        {
            JsonObjectInfoValues<Site.ItemGroup> objectInfo = new JsonObjectInfoValues<Site.ItemGroup>
            {
                ObjectCreator = () => new Site.ItemGroup(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => ItemGroupPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(Site.ItemGroup).GetConstructor(
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                    null,
                    Array.Empty<Type>(),
                    null),
                SerializeHandler = ItemGroupSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            // As with ItemFormat, null defers number handling to the options.
            jsonTypeInfo.NumberHandling = null;
        }

        // Set on both paths, so ItemGroup info always names this context as its originating
        // resolver.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
