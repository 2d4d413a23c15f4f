/*
 * Supplies System.Text.Json metadata for several list types and system value types used by this
 * serializer context. The lists cover AdvanceOrderRequest, NewItem, NewItemKeyIngredient,
 * NewItemServiceItem, Guid and int, and the values are DateTimeOffset, Guid, int and string plus
 * their nullable forms. Each public property fetches its metadata through Options.GetTypeInfo on
 * first read and keeps it in a backing field. Each private Create_ method builds the metadata, but
 * a converter in options.Converters that claims the type takes over first. List metadata pairs an
 * empty-list creator for reading with a handler that writes the JSON array directly, and each
 * element goes to its own handler or writer call. The helpers at the end find a registered
 * converter and turn a factory into a concrete converter.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Dorroza.State.AdvanceOrders.Site;
using Dorroza.State.Services;

namespace Dorroza.Ordering
{
    partial class SerializationSourceGenerationContext : JsonSerializerContext
    {
        #nullable disable
        /// <summary>
        /// Builds metadata for List&lt;AdvanceOrderRequest&gt;. If a converter in
        /// options.Converters can handle the list type, it wins and becomes plain value metadata,
        /// so the creator and array handler below are not used. Otherwise collection metadata is
        /// assembled from them.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<List<Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>> Create_ListAdvanceOrderRequest(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<List<Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>>(options, out JsonTypeInfo<List<Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>> jsonTypeInfo))
            {
                // ObjectCreator gives the reader an empty list to fill during deserialization.
                // SerializeHandler is the direct array writer defined just below.
                JsonCollectionInfoValues<List<Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>> objectInfo = new()
                {
                    ObjectCreator = static () => new List<Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>(),
                    SerializeHandler = ListAdvanceOrderRequestSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>, Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>(options, objectInfo);
                // Null leaves number handling to the options-level setting instead of overriding
                // it for this list type.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set in both branches, so metadata that wraps a custom converter also records
            // this context as the resolver it came from.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes JSON null for a null list and [] for an empty one. Otherwise it writes the
        /// elements by index in list order, each through the AdvanceOrderRequest handler, so a list
        /// of two requests becomes an array of two objects.
        /// </summary>
        private void ListAdvanceOrderRequestSerializeHandler(Utf8JsonWriter writer, List<Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                AdvanceOrderRequestSerializeHandler(writer, value[i]);
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Resolved on the first read and kept in _ListNewItem, so later reads skip the options
        /// lookup. The cast throws InvalidCastException if the options return metadata of a
        /// different generic type for this list.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<List<Dorroza.State.Services.NewItem>> ListNewItem => _ListNewItem ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.Collections.Generic.List<Dorroza.State.Services.NewItem>>)Options.GetTypeInfo(typeof(System.Collections.Generic.List<Dorroza.State.Services.NewItem>));

        /// <summary>
        /// Follows the same pattern as the other list builders: a matching registered converter
        /// takes precedence, and otherwise the list is described by an empty-list creator and
        /// ListNewItemSerializeHandler.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<List<Dorroza.State.Services.NewItem>> Create_ListNewItem(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<List<Dorroza.State.Services.NewItem>>(options, out JsonTypeInfo<List<Dorroza.State.Services.NewItem>> jsonTypeInfo))
            {
                JsonCollectionInfoValues<List<Dorroza.State.Services.NewItem>> objectInfo = new()
                {
                    ObjectCreator = static () => new List<Dorroza.State.Services.NewItem>(),
                    SerializeHandler = ListNewItemSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<Dorroza.State.Services.NewItem>, Dorroza.State.Services.NewItem>(options, objectInfo);
                // Null defers to the options' number handling, the same as in every list builder
                // here.
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// A null list writes null. Otherwise each NewItem is written between the array brackets
        /// through NewItemSerializeHandler, preserving index order.
        /// </summary>
        private void ListNewItemSerializeHandler(Utf8JsonWriter writer, List<Dorroza.State.Services.NewItem>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                NewItemSerializeHandler(writer, value[i]);
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Cached in _ListNewItemKeyIngredient after the first options lookup. A second thread may
        /// also resolve it before the field is set, and the last assignment is the one kept.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<List<Dorroza.State.Services.NewItemKeyIngredient>> ListNewItemKeyIngredient => _ListNewItemKeyIngredient ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.Collections.Generic.List<Dorroza.State.Services.NewItemKeyIngredient>>)Options.GetTypeInfo(typeof(System.Collections.Generic.List<Dorroza.State.Services.NewItemKeyIngredient>));

        /// <summary>
        /// A converter registered for List&lt;NewItemKeyIngredient&gt; replaces this collection
        /// metadata entirely. Without one, the reader fills a fresh list and the writer below emits
        /// the array.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<List<Dorroza.State.Services.NewItemKeyIngredient>> Create_ListNewItemKeyIngredient(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<List<Dorroza.State.Services.NewItemKeyIngredient>>(options, out JsonTypeInfo<List<Dorroza.State.Services.NewItemKeyIngredient>> jsonTypeInfo))
            {
                JsonCollectionInfoValues<List<Dorroza.State.Services.NewItemKeyIngredient>> objectInfo = new()
                {
                    ObjectCreator = static () => new List<Dorroza.State.Services.NewItemKeyIngredient>(),
                    SerializeHandler = ListNewItemKeyIngredientSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<Dorroza.State.Services.NewItemKeyIngredient>, Dorroza.State.Services.NewItemKeyIngredient>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Emits null, [] or one entry per ingredient in list order, each through
        /// NewItemKeyIngredientSerializeHandler.
        /// </summary>
        private void ListNewItemKeyIngredientSerializeHandler(Utf8JsonWriter writer, List<Dorroza.State.Services.NewItemKeyIngredient>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                NewItemKeyIngredientSerializeHandler(writer, value[i]);
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Cached in _ListNewItemServiceItem on the first read.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<List<Dorroza.State.Services.NewItemServiceItem>> ListNewItemServiceItem => _ListNewItemServiceItem ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.Collections.Generic.List<Dorroza.State.Services.NewItemServiceItem>>)Options.GetTypeInfo(typeof(System.Collections.Generic.List<Dorroza.State.Services.NewItemServiceItem>));

        /// <summary>
        /// Builds list metadata for NewItemServiceItem, unless a registered converter claims the
        /// list type first.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<List<Dorroza.State.Services.NewItemServiceItem>> Create_ListNewItemServiceItem(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<List<Dorroza.State.Services.NewItemServiceItem>>(options, out JsonTypeInfo<List<Dorroza.State.Services.NewItemServiceItem>> jsonTypeInfo))
            {
                JsonCollectionInfoValues<List<Dorroza.State.Services.NewItemServiceItem>> objectInfo = new()
                {
                    ObjectCreator = static () => new List<Dorroza.State.Services.NewItemServiceItem>(),
                    SerializeHandler = ListNewItemServiceItemSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<Dorroza.State.Services.NewItemServiceItem>, Dorroza.State.Services.NewItemServiceItem>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Emits null for a null list. Otherwise it writes each service item by index inside one
        /// JSON array through NewItemServiceItemSerializeHandler.
        /// </summary>
        private void ListNewItemServiceItemSerializeHandler(Utf8JsonWriter writer, List<Dorroza.State.Services.NewItemServiceItem>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                NewItemServiceItemSerializeHandler(writer, value[i]);
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Cached in _ListGuid on the first read.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<List<System.Guid>> ListGuid => _ListGuid ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.Collections.Generic.List<System.Guid>>)Options.GetTypeInfo(typeof(System.Collections.Generic.List<System.Guid>));

        /// <summary>
        /// Guid elements need no per-element metadata handler here, because the array writer below
        /// writes them itself.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<List<System.Guid>> Create_ListGuid(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<List<System.Guid>>(options, out JsonTypeInfo<List<System.Guid>> jsonTypeInfo))
            {
                JsonCollectionInfoValues<List<System.Guid>> objectInfo = new()
                {
                    ObjectCreator = static () => new List<System.Guid>(),
                    SerializeHandler = ListGuidSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<System.Guid>, System.Guid>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes null for a null list, otherwise an array whose entries are strings rather than
        /// objects.
        /// </summary>
        private void ListGuidSerializeHandler(Utf8JsonWriter writer, List<System.Guid>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                // WriteStringValue(Guid) writes each Guid as a quoted string in its hyphenated
                // 36-character form.
                writer.WriteStringValue(value[i]);
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Cached in _ListInt32 on the first read.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<List<int>> ListInt32 => _ListInt32 ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.Collections.Generic.List<int>>)Options.GetTypeInfo(typeof(System.Collections.Generic.List<int>));

        /// <summary>
        /// Builds List&lt;int&gt; metadata. A registered converter for List&lt;int&gt; overrides
        /// both the creator and the direct writer.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<List<int>> Create_ListInt32(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<List<int>>(options, out JsonTypeInfo<List<int>> jsonTypeInfo))
            {
                JsonCollectionInfoValues<List<int>> objectInfo = new()
                {
                    ObjectCreator = static () => new List<int>(),
                    SerializeHandler = ListInt32SerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateListInfo<List<int>, int>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes null for a null list. Otherwise each int is written as a JSON number, so a list
        /// holding 3 and 7 becomes [3,7].
        /// </summary>
        private void ListInt32SerializeHandler(Utf8JsonWriter writer, List<int>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();
            for (int i = 0; i < value.Count; i++)
            {
                writer.WriteNumberValue(value[i]);
            }
            writer.WriteEndArray();
        }

        /// <summary>
        /// Cached in _DateTimeOffset on the first read.
        /// </summary>
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.DateTimeOffset> DateTimeOffset => _DateTimeOffset ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.DateTimeOffset>)Options.GetTypeInfo(typeof(System.DateTimeOffset));

        /// <summary>
        /// A single value has no members to describe, so its metadata is just the library's
        /// built-in DateTimeOffset converter, unless a registered converter claims the type first.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.DateTimeOffset> Create_DateTimeOffset(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<System.DateTimeOffset>(options, out JsonTypeInfo<System.DateTimeOffset> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<System.DateTimeOffset>(options, JsonMetadataServices.DateTimeOffsetConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.DateTimeOffset?> NullableDateTimeOffset => _NullableDateTimeOffset ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.DateTimeOffset?>)Options.GetTypeInfo(typeof(System.DateTimeOffset?));

        /// <summary>
        /// Nullable values get no direct handler. The library's nullable converter writes JSON null
        /// when the value is absent and otherwise defers to the DateTimeOffset converter.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.DateTimeOffset?> Create_NullableDateTimeOffset(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<System.DateTimeOffset?>(options, out JsonTypeInfo<System.DateTimeOffset?> jsonTypeInfo))
            {
                // GetNullableConverter builds the nullable converter on top of the converter that
                // the options resolve for DateTimeOffset.
                JsonConverter<System.DateTimeOffset?> converter = JsonMetadataServices.GetNullableConverter<System.DateTimeOffset>(options);
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<System.DateTimeOffset?>(options, converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.Guid> Guid => _Guid ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.Guid>)Options.GetTypeInfo(typeof(System.Guid));

        /// <summary>
        /// Uses the built-in Guid converter unless a registered converter accepts Guid.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.Guid> Create_Guid(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<System.Guid>(options, out JsonTypeInfo<System.Guid> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<System.Guid>(options, JsonMetadataServices.GuidConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.Guid?> NullableGuid => _NullableGuid ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.Guid?>)Options.GetTypeInfo(typeof(System.Guid?));

        /// <summary>
        /// Wraps the Guid converter from the options, so a registered Guid converter also shapes
        /// the non-null values of Guid?.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<System.Guid?> Create_NullableGuid(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<System.Guid?>(options, out JsonTypeInfo<System.Guid?> jsonTypeInfo))
            {
                JsonConverter<System.Guid?> converter = JsonMetadataServices.GetNullableConverter<System.Guid>(options);
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<System.Guid?>(options, converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<int> Int32 => _Int32 ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<int>)Options.GetTypeInfo(typeof(int));

        /// <summary>
        /// Uses the built-in Int32 converter unless a registered converter accepts int.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<int> Create_Int32(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<int>(options, out JsonTypeInfo<int> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<int>(options, JsonMetadataServices.Int32Converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<int?> NullableInt32 => _NullableInt32 ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<int?>)Options.GetTypeInfo(typeof(int?));

        /// <summary>
        /// Builds int? by wrapping the int converter from the options, so a null value is written
        /// as JSON null.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<int?> Create_NullableInt32(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<int?>(options, out JsonTypeInfo<int?> jsonTypeInfo))
            {
                JsonConverter<int?> converter = JsonMetadataServices.GetNullableConverter<int>(options);
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<int?>(options, converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<string> String => _String ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<string>)Options.GetTypeInfo(typeof(string));

        /// <summary>
        /// Uses the built-in string converter unless a registered converter accepts string. A null
        /// string is written as JSON null.
        /// </summary>
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<string> Create_String(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<string>(options, out JsonTypeInfo<string> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<string>(options, JsonMetadataServices.StringConverter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Handed to the base class as this context's default options, and used when a constructor
        /// receives no options.
        /// </summary>
        protected override JsonSerializerOptions GeneratedSerializerOptions { get; } = s_defaultOptions;
        /// <summary>
        /// Passing null makes the base class fall back to GeneratedSerializerOptions.
        /// </summary>
        public SerializationSourceGenerationContext() : base(null)
        {
        }

        /// <summary>
        /// A non-null options instance is bound to this context, so its Converters list is what
        /// every Create_ method scans.
        /// </summary>
        public SerializationSourceGenerationContext(JsonSerializerOptions? options) : base(options)
        {
        }

        /// <summary>
        /// Returns true with value metadata wrapping the first registered converter that matches.
        /// Otherwise it returns false, and each caller then builds its own metadata in place of the
        /// null out value.
        /// </summary>
        private static bool TryGetTypeInfoForRuntimeCustomConverter<TJsonMetadataType>(JsonSerializerOptions options, out JsonTypeInfo<TJsonMetadataType> jsonTypeInfo)
        {
            JsonConverter? converter = GetRuntimeConverterForType(typeof(TJsonMetadataType), options);
            if (converter != null)
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<TJsonMetadataType>(options, converter);
                return true;
            }

            // null! satisfies the out parameter, and no caller reads it before replacing it in the
            // false branch.
            jsonTypeInfo = null!;
            return false;
        }

        /// <summary>
        /// Scans converters in registration order and stops at the first one whose CanConvert
        /// accepts the type, so an earlier converter shadows later ones for the same type. Null
        /// entries are skipped, and null is returned when nothing matches.
        /// </summary>
        private static JsonConverter? GetRuntimeConverterForType(Type type, JsonSerializerOptions options)
        {
            for (int i = 0; i < options.Converters.Count; i++)
            {
                JsonConverter? itemConverter = options.Converters[i];
                if (itemConverter != null && itemConverter.CanConvert(type))
                {
                    // validateCanConvert is false because CanConvert has just been checked for
                    // this same type.
                    return ExpandConverter(type, itemConverter, options, validateCanConvert: false);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a converter that can serve the type directly: a plain converter comes back
        /// unchanged, while a factory is asked to create the concrete converter. With validation
        /// on, a converter that rejects the type throws before any factory call.
        /// </summary>
        private static JsonConverter ExpandConverter(Type type, JsonConverter converter, JsonSerializerOptions options, bool validateCanConvert = true)
        {
            if (validateCanConvert && !converter.CanConvert(type))
            {
                throw new InvalidOperationException(string.Format("The converter '{0}' is not compatible with the type '{1}'.", converter.GetType(), type));
            }

            if (converter is JsonConverterFactory factory)
            {
                converter = factory.CreateConverter(type, options)!;
                // A factory that returns null or another factory would leave no concrete converter
                // to use, so both cases throw.
                if (converter is null or JsonConverterFactory)
                {
                    throw new InvalidOperationException(string.Format("The converter '{0}' cannot return null or a JsonConverterFactory instance.", factory.GetType()));
                }
            }

            return converter;
        }

        /// <summary>
        /// Answers by asking the bound options through TryGetTypeInfo. When they cannot resolve the
        /// type, info stays null and null is returned instead of an exception being thrown.
        /// </summary>
        public override System.Text.Json.Serialization.Metadata.JsonTypeInfo? GetTypeInfo(System.Type type)
        {
            System.Text.Json.Serialization.Metadata.JsonTypeInfo? info;
            Options.TryGetTypeInfo(type, out info);
            return info;
        }
    }
}
