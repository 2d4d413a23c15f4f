/*
 * Maps a runtime Type to its System.Text.Json metadata (JsonTypeInfo) for a fixed set of
 * advance-order, reconciliation and new-order types, plus the primitives, nullables, lists and
 * dictionary they contain. GetTypeInfo tests the requested type against each known type in turn
 * and hands the caller's options to the matching Create_ factory; anything unknown yields null.
 * Default exposes one shared context instance bound to its own copy of a default options object.
 * The PropName_ fields hold property names pre-encoded once at type initialization so writing them
 * needs no per-call escaping. Because the context is declared with UseStringEnumConverter, enums
 * such as AdvanceOrderStatus are written and read as their names rather than as numbers.
 */
using Dorroza.State.AdvanceOrders.Site;
using Dorroza.State.Services;
using System.Text.Json.Serialization.Metadata;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Text.Json;
using System;
#nullable disable
namespace Dorroza.Ordering
{
    [JsonSourceGenerationOptions(UseStringEnumConverter=true)]
    [JsonSerializable(typeof(List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder>))]
    [JsonSerializable(typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderDetails))]
    [JsonSerializable(typeof(List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>))]
    [JsonSerializable(typeof(global::Dorroza.State.AdvanceOrders.Site.ReconcileRequest))]
    [JsonSerializable(typeof(global::Dorroza.State.AdvanceOrders.Site.ReconcileReply))]
    [JsonSerializable(typeof(global::Dorroza.State.Services.NewOrder))]
    [global::System.CodeDom.Compiler.GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.21808")]
    internal partial class SerializationSourceGenerationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Explicit interface implementation, so it is reached through an IJsonTypeInfoResolver
        /// reference (as the serializer does through the options' resolver) rather than on the
        /// class. Each test uses Type equality, so only the exact closed type matches: a subclass,
        /// an interface such as IList&lt;AdvanceOrder&gt;, or List&lt;long&gt; does not. The checks
        /// are distinct, so their order changes only cost, not the result. For example,
        /// typeof(int?) fails 37 earlier tests and returns Create_NullableInt32 at the 38th.
        /// </summary>
        JsonTypeInfo IJsonTypeInfoResolver.GetTypeInfo(Type type, JsonSerializerOptions options)
        {
            // The options argument goes to every factory unchanged, so the metadata is built for
            // the caller's options instance, not necessarily those held by Default.
            if (type == typeof(bool))
            {
                return Create_Boolean(options);
            }
            if (type == typeof(decimal))
            {
                return Create_Decimal(options);
            }
            // With UseStringEnumConverter set on the context, this enum's values appear in JSON as
            // their member names, so renaming an enum member changes the wire format.
            if (type == typeof(global::Dorroza.State.AdvanceOrders.AdvanceOrderStatus))
            {
                return Create_AdvanceOrderStatus(options);
            }
            // Types from the AdvanceOrders.Site namespace; all but the list and detail root types
            // are reached here only because they appear inside the registered root types.
            if (type == typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder))
            {
                return Create_AdvanceOrder(options);
            }
            if (type == typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderChange))
            {
                return Create_AdvanceOrderChange(options);
            }
            if (type == typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderDetails))
            {
                return Create_AdvanceOrderDetails(options);
            }
            if (type == typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderIdentifier))
            {
                return Create_AdvanceOrderIdentifier(options);
            }
            if (type == typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderItem))
            {
                return Create_AdvanceOrderItem(options);
            }
            if (type == typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderItemModifier))
            {
                return Create_AdvanceOrderItemModifier(options);
            }
            if (type == typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest))
            {
                return Create_AdvanceOrderRequest(options);
            }
            if (type == typeof(global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderStatic))
            {
                return Create_AdvanceOrderStatic(options);
            }
            if (type == typeof(global::Dorroza.State.AdvanceOrders.Site.ReconcileReply))
            {
                return Create_ReconcileReply(options);
            }
            if (type == typeof(global::Dorroza.State.AdvanceOrders.Site.ReconcileRequest))
            {
                return Create_ReconcileRequest(options);
            }
            // Types from the Services namespace that make up a NewOrder; NewOrder itself is a
            // registered root type further down.
            if (type == typeof(global::Dorroza.State.Services.NewItem))
            {
                return Create_NewItem(options);
            }
            if (type == typeof(global::Dorroza.State.Services.NewItemAutomation))
            {
                return Create_NewItemAutomation(options);
            }
            if (type == typeof(global::Dorroza.State.Services.NewItemKeyIngredient))
            {
                return Create_NewItemKeyIngredient(options);
            }
            if (type == typeof(global::Dorroza.State.Services.NewItemServiceItem))
            {
                return Create_NewItemServiceItem(options);
            }
            if (type == typeof(global::Dorroza.State.Services.NewItemStationAutomation))
            {
                return Create_NewItemStationAutomation(options);
            }
            // An array is a different Type from List<NewItemStationAutomation>, so this branch
            // matches only NewItemStationAutomation[]; a List of the same element would fall
            // through to null.
            if (type == typeof(global::Dorroza.State.Services.NewItemStationAutomation[]))
            {
                return Create_NewItemStationAutomationArray(options);
            }
            if (type == typeof(global::Dorroza.State.Services.NewOrder))
            {
                return Create_NewOrder(options);
            }
            if (type == typeof(global::Dorroza.State.Services.NewOrderAutomation))
            {
                return Create_NewOrderAutomation(options);
            }
            // Only Dictionary<string, string> is handled; Dictionary<string, object> or an
            // IDictionary<string, string> reference does not match and returns null.
            if (type == typeof(Dictionary<string, string>))
            {
                return Create_DictionaryStringString(options);
            }
            // Each List<T> branch is a separate closed generic type; adding a new list-typed
            // property with another element type needs its own branch and factory.
            if (type == typeof(List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrder>))
            {
                return Create_ListAdvanceOrder(options);
            }
            if (type == typeof(List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderIdentifier>))
            {
                return Create_ListAdvanceOrderIdentifier(options);
            }
            if (type == typeof(List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderItem>))
            {
                return Create_ListAdvanceOrderItem(options);
            }
            if (type == typeof(List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderItemModifier>))
            {
                return Create_ListAdvanceOrderItemModifier(options);
            }
            if (type == typeof(List<global::Dorroza.State.AdvanceOrders.Site.AdvanceOrderRequest>))
            {
                return Create_ListAdvanceOrderRequest(options);
            }
            if (type == typeof(List<global::Dorroza.State.Services.NewItem>))
            {
                return Create_ListNewItem(options);
            }
            if (type == typeof(List<global::Dorroza.State.Services.NewItemKeyIngredient>))
            {
                return Create_ListNewItemKeyIngredient(options);
            }
            if (type == typeof(List<global::Dorroza.State.Services.NewItemServiceItem>))
            {
                return Create_ListNewItemServiceItem(options);
            }
            // Guid and int lists share nothing with the nullable Guid and int branches below;
            // List<int?> is not handled.
            if (type == typeof(List<Guid>))
            {
                return Create_ListGuid(options);
            }
            if (type == typeof(List<int>))
            {
                return Create_ListInt32(options);
            }
            if (type == typeof(DateTimeOffset))
            {
                return Create_DateTimeOffset(options);
            }
            // typeof(DateTimeOffset?) is Nullable<DateTimeOffset>, a separate Type from
            // DateTimeOffset, which is why each nullable struct has its own branch.
            if (type == typeof(DateTimeOffset?))
            {
                return Create_NullableDateTimeOffset(options);
            }
            if (type == typeof(Guid))
            {
                return Create_Guid(options);
            }
            if (type == typeof(Guid?))
            {
                return Create_NullableGuid(options);
            }
            if (type == typeof(int))
            {
                return Create_Int32(options);
            }
            if (type == typeof(int?))
            {
                return Create_NullableInt32(options);
            }
            // string is the last of 39 checks, so it costs the longest search; moving it earlier
            // would change speed only.
            if (type == typeof(string))
            {
                return Create_String(options);
            }
            // Null is the resolver's way of saying it has no metadata for the type, letting a
            // combined resolver ask the next one; if this context is the only resolver, the
            // serializer rejects the type instead. For example, typeof(long) fails all 39 checks
            // and lands here.
            return null;
        }

        /// <summary>
        /// Kept apart from the instance Default uses, because Default receives a copy rather than
        /// this object.
        /// </summary>
        private static readonly JsonSerializerOptions s_defaultOptions = new JsonSerializerOptions();

        /// <summary>
        /// The copy constructor gives Default its own options instance, which the context binds to
        /// itself; s_defaultOptions stays a separate object that Default's context never takes
        /// over. Initialized once per process with the class, and shared by every caller that uses
        /// Default.
        /// </summary>
        public static SerializationSourceGenerationContext Default { get; } = new SerializationSourceGenerationContext(new JsonSerializerOptions(s_defaultOptions));

        /// <summary>
        /// Each name is encoded once here rather than on every write; for plain ASCII letters like
        /// "Id" the encoded form is identical to the text.
        /// </summary>
        private static readonly JsonEncodedText PropName_Id = JsonEncodedText.Encode("Id");
        private static readonly JsonEncodedText PropName_Change = JsonEncodedText.Encode("Change");
        private static readonly JsonEncodedText PropName_Static = JsonEncodedText.Encode("Static");
        private static readonly JsonEncodedText PropName_CanceledTime = JsonEncodedText.Encode("CanceledTime");
        private static readonly JsonEncodedText PropName_QueuedTime = JsonEncodedText.Encode("QueuedTime");
        private static readonly JsonEncodedText PropName_Status = JsonEncodedText.Encode("Status");
        private static readonly JsonEncodedText PropName_Phone = JsonEncodedText.Encode("Phone");
        private static readonly JsonEncodedText PropName_Employee = JsonEncodedText.Encode("Employee");
        private static readonly JsonEncodedText PropName_Table = JsonEncodedText.Encode("Table");
        /// <summary>
        /// Longer names such as this one gain most from pre-encoding, since the escaping check
        /// would otherwise run over every character on every write.
        /// </summary>
        private static readonly JsonEncodedText PropName_SendGuestNotifications = JsonEncodedText.Encode("SendGuestNotifications");
        private static readonly JsonEncodedText PropName_SourceId = JsonEncodedText.Encode("SourceId");
        private static readonly JsonEncodedText PropName_SourceChannelId = JsonEncodedText.Encode("SourceChannelId");
        private static readonly JsonEncodedText PropName_SourceChannelName = JsonEncodedText.Encode("SourceChannelName");
        private static readonly JsonEncodedText PropName_SourceDeviceId = JsonEncodedText.Encode("SourceDeviceId");
        private static readonly JsonEncodedText PropName_IntegrationOrderId = JsonEncodedText.Encode("IntegrationOrderId");
        /// <summary>
        /// Item and Items, Station and Stations, KeyIngredient and KeyIngredients, ServiceItem and
        /// ServiceItems are distinct names with separate fields; a property switching between
        /// singular and plural needs the other field.
        /// </summary>
        private static readonly JsonEncodedText PropName_Items = JsonEncodedText.Encode("Items");
        private static readonly JsonEncodedText PropName_ExtendedData = JsonEncodedText.Encode("ExtendedData");
        private static readonly JsonEncodedText PropName_Name = JsonEncodedText.Encode("Name");
        private static readonly JsonEncodedText PropName_Quantity = JsonEncodedText.Encode("Quantity");
        private static readonly JsonEncodedText PropName_Price = JsonEncodedText.Encode("Price");
        private static readonly JsonEncodedText PropName_Notes = JsonEncodedText.Encode("Notes");
        private static readonly JsonEncodedText PropName_Guest = JsonEncodedText.Encode("Guest");
        private static readonly JsonEncodedText PropName_Ignore = JsonEncodedText.Encode("Ignore");
        private static readonly JsonEncodedText PropName_SourceGroupId = JsonEncodedText.Encode("SourceGroupId");
        private static readonly JsonEncodedText PropName_Modifiers = JsonEncodedText.Encode("Modifiers");
        private static readonly JsonEncodedText PropName_Full = JsonEncodedText.Encode("Full");
        private static readonly JsonEncodedText PropName_Application = JsonEncodedText.Encode("Application");
        private static readonly JsonEncodedText PropName_ReceivedTime = JsonEncodedText.Encode("ReceivedTime");
        private static readonly JsonEncodedText PropName_RequestedTime = JsonEncodedText.Encode("RequestedTime");
        /// <summary>
        /// ToPull and ToPush differ only in their last letters, so a misspelt name here would still
        /// compile but yield a different JSON key.
        /// </summary>
        private static readonly JsonEncodedText PropName_ToPull = JsonEncodedText.Encode("ToPull");
        private static readonly JsonEncodedText PropName_ToPush = JsonEncodedText.Encode("ToPush");
        private static readonly JsonEncodedText PropName_CurrentTime = JsonEncodedText.Encode("CurrentTime");
        private static readonly JsonEncodedText PropName_Existing = JsonEncodedText.Encode("Existing");
        private static readonly JsonEncodedText PropName_Ignored = JsonEncodedText.Encode("Ignored");
        private static readonly JsonEncodedText PropName_KeyIngredients = JsonEncodedText.Encode("KeyIngredients");
        private static readonly JsonEncodedText PropName_Item = JsonEncodedText.Encode("Item");
        private static readonly JsonEncodedText PropName_ItemFormats = JsonEncodedText.Encode("ItemFormats");
        private static readonly JsonEncodedText PropName_ServiceItems = JsonEncodedText.Encode("ServiceItems");
        private static readonly JsonEncodedText PropName_Workflow = JsonEncodedText.Encode("Workflow");
        private static readonly JsonEncodedText PropName_WorkflowMatched = JsonEncodedText.Encode("WorkflowMatched");
        private static readonly JsonEncodedText PropName_Automation = JsonEncodedText.Encode("Automation");
        private static readonly JsonEncodedText PropName_Stations = JsonEncodedText.Encode("Stations");
        private static readonly JsonEncodedText PropName_KeyIngredient = JsonEncodedText.Encode("KeyIngredient");
        private static readonly JsonEncodedText PropName_Multiplier = JsonEncodedText.Encode("Multiplier");
        private static readonly JsonEncodedText PropName_ServiceItem = JsonEncodedText.Encode("ServiceItem");
        /// <summary>
        /// Under the default options copied into Default, reading matches names case-sensitively,
        /// so "count" in a payload would not match this "Count".
        /// </summary>
        private static readonly JsonEncodedText PropName_Count = JsonEncodedText.Encode("Count");
        private static readonly JsonEncodedText PropName_Station = JsonEncodedText.Encode("Station");
        private static readonly JsonEncodedText PropName_ReleaseTime = JsonEncodedText.Encode("ReleaseTime");
        private static readonly JsonEncodedText PropName_StartTime = JsonEncodedText.Encode("StartTime");
        private static readonly JsonEncodedText PropName_FinishTime = JsonEncodedText.Encode("FinishTime");
        private static readonly JsonEncodedText PropName_WasAdvanceOrder = JsonEncodedText.Encode("WasAdvanceOrder");
        private static readonly JsonEncodedText PropName_ChannelName = JsonEncodedText.Encode("ChannelName");
        private static readonly JsonEncodedText PropName_ChannelNumber = JsonEncodedText.Encode("ChannelNumber");
        private static readonly JsonEncodedText PropName_DestinationName = JsonEncodedText.Encode("DestinationName");
        private static readonly JsonEncodedText PropName_DestinationNumber = JsonEncodedText.Encode("DestinationNumber");
        private static readonly JsonEncodedText PropName_ReadyTime = JsonEncodedText.Encode("ReadyTime");
        /// <summary>
        /// Field names mirror their text; adding a JSON property means adding a field whose string
        /// matches the spelling to be written exactly.
        /// </summary>
        private static readonly JsonEncodedText PropName_FulfillTime = JsonEncodedText.Encode("FulfillTime");
    }
}
