/*
 * Maps a requested CLR type to its System.Text.Json contract. The
 * IJsonTypeInfoResolver.GetTypeInfo method compares the incoming Type against a fixed list of
 * settings, printer, messaging, collection and primitive types. On a match it hands the caller's
 * options to the matching Create_ method. The read-only JsonTypeInfo properties below it give
 * typed, per-type access to contracts by name. The JsonSourceGenerationOptions attribute sets
 * UseStringEnumConverter, so enums in this context are read and written by name rather than by
 * number. A type with no branch gets null, which tells the serializer this resolver does not
 * handle it.
 */
#pragma warning disable CS0162 // Unreachable code detected
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable IDE0059 // Value assigned to symbol is never used

namespace Dorroza.Settings.Server;

#nullable disable annotations // Nullable value types may be ignored

/// <summary>
/// Source generated JsonSerializerContext.
/// </summary>
[global::System.Text.Json.Serialization.JsonSourceGenerationOptions(UseStringEnumConverter = true), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.SettingsRequest)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.SettingsResult)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.ButtonConfig)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.Capacity)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.CapacitySchedule)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.DayPart)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.Destination)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.DestinationPrintTrigger)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.DeviceSettings)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.Integration)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.ChannelLimitType)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.IPEndpoint)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.Item)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.ItemDuration)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.ItemGroup)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.ItemFormat)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.KeyIngredient)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.KeyIngredientItem)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.Mapping)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.MappingProperty)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.MappingValueType)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.OrderingChannel)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.Path)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.PrinterProfile)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.PrinterConfiguration.BuzzerSound)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.PrinterConfiguration.PaperRemovalStandBy)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.PrinterConfiguration.SelectBuzzer)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.PrintConfig)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.Printer)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.PrinterType)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.PrintTemplate)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.Priority)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.Reason)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.ServiceItem)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.ServiceItemTrigger)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.Station)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.StationType)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.StationSummary)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.StationSummaryCounter)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.Step)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.StepDestinationStation)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.StepDistributionType)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.StepPrintTrigger)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.SystemSettings)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.GuestMessage)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Messaging.TextTrigger)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.Threshold)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.Workflow)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.WorkflowDuration)), global::System.Text.Json.Serialization.JsonSerializable(typeof(global::Dorroza.Settings.Site.WorkflowTarget))]
[global::System.CodeDom.Compiler.GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.21808")]
internal partial class SerializationSourceGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
    /// <summary>
    /// Defines the source generated JSON serialization contract for the given type.
    /// </summary>
    global::System.Text.Json.Serialization.Metadata.JsonTypeInfo global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver.GetTypeInfo(global::System.Type type, global::System.Text.Json.JsonSerializerOptions options)
    {
        // Matching is by exact Type equality, one check after another. Every typeof here names a
        // distinct type, so at most one branch can match. The order therefore decides only how
        // many comparisons a lookup costs, not which contract comes back. For example, bool is
        // found on the first check, while string is found only on the 85th and last. A null type
        // matches none of the checks and falls through to the final return null.
        if (type == typeof(bool))
        {
            // Each branch passes the options argument it received straight to its Create_ method.
            // The contract is therefore requested for the very options instance the serializer is
            // resolving with, not for some other options object.
            return Create_Boolean(options);
        }

        // Days is written without a namespace, so it binds to whatever Days is visible from
        // Dorroza.Settings.Server. Moving or renaming that type breaks this branch at compile
        // time, not at run time.
        if (type == typeof(Days))
        {
            // Inside this class, Days is also the name of a JsonTypeInfo property. typeof only
            // accepts a type, so the check above still means the type, but an expression written
            // here as Days would mean the property.
            return Create_Days(options);
        }

        // TextTrigger comes from Dorroza.Messaging, and the next three types come from
        // Dorroza.PrinterConfiguration. Most of the list belongs to Dorroza.Settings.Site. The
        // global:: prefix pins each check to its namespace, so a same-named type visible from
        // Dorroza.Settings.Server cannot be picked up by mistake.
        if (type == typeof(global::Dorroza.Messaging.TextTrigger))
        {
            return Create_TextTrigger(options);
        }

        // BuzzerSound, PaperRemovalStandBy and SelectBuzzer are each named in the JsonSerializable
        // list on the class. Each also has its own typed property, so it can be serialized
        // directly and not only as part of a larger settings object.
        if (type == typeof(global::Dorroza.PrinterConfiguration.BuzzerSound))
        {
            return Create_BuzzerSound(options);
        }

        if (type == typeof(global::Dorroza.PrinterConfiguration.PaperRemovalStandBy))
        {
            return Create_PaperRemovalStandBy(options);
        }

        // SelectBuzzer and BuzzerSound are separate types with separate branches. A request for
        // one never returns the other's contract, because the comparison is on Type identity, not
        // on similar names.
        if (type == typeof(global::Dorroza.PrinterConfiguration.SelectBuzzer))
        {
            return Create_SelectBuzzer(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.ButtonConfig))
        {
            // From ButtonConfig down to WorkflowTarget, the Dorroza.Settings.Site branches run in
            // case-insensitive alphabetical order of type name. If a settings type gets no branch
            // anywhere in that run, lookups for it reach the final return null.
            return Create_ButtonConfig(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.Capacity))
        {
            // Capacity and CapacitySchedule are different types. A CapacitySchedule request skips
            // this branch and matches the next one.
            return Create_Capacity(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.CapacitySchedule))
        {
            return Create_CapacitySchedule(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.ChannelLimitType))
        {
            // ChannelLimitType is named in the class attribute and resolves here like the other
            // settings types. Being an attribute root also gives it a typed property further down.
            return Create_ChannelLimitType(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.DayPart))
        {
            return Create_DayPart(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.Destination))
        {
            return Create_Destination(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.DestinationPrintTrigger))
        {
            // DestinationPrintTrigger, PrintTrigger and StepPrintTrigger are three distinct types,
            // each with its own branch. A contract found for one is never reused for another.
            return Create_DestinationPrintTrigger(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.DeviceSettings))
        {
            return Create_DeviceSettings(options);
        }

        // DisplayMode has a branch and a typed property but is not named in the class attribute's
        // JsonSerializable list. The same holds for Days, IPAddressType, MakeStationMode,
        // PrintTrigger, SettingRequest, SettingResult and StatusFilterType. Whether a type
        // resolves is decided only by whether it has a check in this method.
        if (type == typeof(global::Dorroza.Settings.Site.DisplayMode))
        {
            return Create_DisplayMode(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.GuestMessage))
        {
            // GuestMessage lives in Dorroza.Settings.Site, while TextTrigger, checked near the
            // top, is in Dorroza.Messaging. The two are looked up independently.
            return Create_GuestMessage(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.Integration))
        {
            return Create_Integration(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.IPAddressType))
        {
            return Create_IPAddressType(options);
        }

        // This is Dorroza.Settings.Site.IPEndpoint, not System.Net.IPEndPoint, which differs in
        // the case of the P. The framework System.Net.IPAddress is checked much later, among the
        // framework types, so a settings endpoint and a raw address resolve through different
        // branches.
        if (type == typeof(global::Dorroza.Settings.Site.IPEndpoint))
        {
            return Create_IPEndpoint(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.Item))
        {
            return Create_Item(options);
        }

        // This branch covers a single ItemDuration value. A property typed List<ItemDuration> asks
        // for typeof(List<ItemDuration>), which is matched by its own branch further down, so
        // element and list contracts are looked up separately.
        if (type == typeof(global::Dorroza.Settings.Site.ItemDuration))
        {
            return Create_ItemDuration(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.ItemFormat))
        {
            return Create_ItemFormat(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.ItemGroup))
        {
            return Create_ItemGroup(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.KeyIngredient))
        {
            // KeyIngredient and KeyIngredientItem are separate types. KeyIngredientItem also
            // appears later as the element of a List<KeyIngredientItem> branch.
            return Create_KeyIngredient(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.KeyIngredientItem))
        {
            return Create_KeyIngredientItem(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.MakeStationMode))
        {
            // MakeStationMode is resolved here even though the class attribute does not list it.
            // Deleting this check would make a request for it return null.
            return Create_MakeStationMode(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.Mapping))
        {
            // Mapping, MappingProperty and MappingValueType form three consecutive branches.
            // Mapping is the one that also has a List<Mapping> branch lower down.
            return Create_Mapping(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.MappingProperty))
        {
            return Create_MappingProperty(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.MappingValueType))
        {
            return Create_MappingValueType(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.OrderingChannel))
        {
            return Create_OrderingChannel(options);
        }

        // This Path is the settings type in Dorroza.Settings.Site, not System.IO.Path.
        if (type == typeof(global::Dorroza.Settings.Site.Path))
        {
            // The return passes options unchanged, as every branch does. The Path property on this
            // class holds that contract in typed form.
            return Create_Path(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.PrintConfig))
        {
            // PrintConfig, Printer, PrinterProfile, PrinterType, PrintTemplate and PrintTrigger
            // are six different types with six branches, in case-insensitive order. PrintTrigger
            // is the only one of them missing from the class attribute, yet it still resolves
            // here.
            return Create_PrintConfig(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.Printer))
        {
            return Create_Printer(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.PrinterProfile))
        {
            return Create_PrinterProfile(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.PrinterType))
        {
            return Create_PrinterType(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.PrintTemplate))
        {
            return Create_PrintTemplate(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.PrintTrigger))
        {
            return Create_PrintTrigger(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.Priority))
        {
            return Create_Priority(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.Reason))
        {
            // Reason is matched by exact type, like the rest. A type derived from it, or an
            // interface it implements, does not match this check.
            return Create_Reason(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.ServiceItem))
        {
            return Create_ServiceItem(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.ServiceItemTrigger))
        {
            // ServiceItemTrigger has both a single-value branch here and a
            // List<ServiceItemTrigger> branch lower down. A property of either shape finds a
            // contract.
            return Create_ServiceItemTrigger(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.SettingRequest))
        {
            // SettingRequest (singular) and SettingsRequest (plural) are distinct types with
            // distinct branches. The class attribute names only the plural SettingsRequest and
            // SettingsResult, yet the singular forms and their arrays also resolve here.
            return Create_SettingRequest(options);
        }

        // An array is a different Type from its element, so typeof(SettingRequest[]) never equals
        // typeof(SettingRequest) and both need a branch. A request for List<SettingRequest> or
        // IEnumerable<SettingRequest> matches neither and ends at return null.
        if (type == typeof(global::Dorroza.Settings.Site.SettingRequest[]))
        {
            return Create_SettingRequestArray(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.SettingResult))
        {
            return Create_SettingResult(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.SettingResult[]))
        {
            // The SettingResult pairing mirrors SettingRequest. A JSON array read into a
            // SettingResult[] goes through this array contract rather than the element branch just
            // above.
            return Create_SettingResultArray(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.SettingsRequest))
        {
            // SettingsRequest and SettingsResult are named first in the class attribute, and each
            // has its own typed property. Here they are checked at their alphabetical position,
            // which changes only lookup cost.
            return Create_SettingsRequest(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.SettingsResult))
        {
            return Create_SettingsResult(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.Station))
        {
            return Create_Station(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.StationSummary))
        {
            // StationSummary and StationSummaryCounter are separate types. The counter type also
            // has a List<StationSummaryCounter> branch lower down for list-typed members.
            return Create_StationSummary(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.StationSummaryCounter))
        {
            return Create_StationSummaryCounter(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.StatusFilterType))
        {
            // StatusFilterType resolves here despite being absent from the attribute list. Like
            // DisplayMode, it also has a typed property on this class.
            return Create_StatusFilterType(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.Step))
        {
            // Step and the three Step-prefixed types that follow are four separate branches. Two
            // of them, StepDestinationStation and StepPrintTrigger, reappear as List element types
            // further down.
            return Create_Step(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.StepDestinationStation))
        {
            return Create_StepDestinationStation(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.StepDistributionType))
        {
            return Create_StepDistributionType(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.StepPrintTrigger))
        {
            return Create_StepPrintTrigger(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.SystemSettings))
        {
            // SystemSettings is in Dorroza.Settings.Site. SystemApplicationType, checked a little
            // later, is in Dorroza.Settings, so the two are told apart by namespace as well as by
            // name.
            return Create_SystemSettings(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.Threshold))
        {
            return Create_Threshold(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.Workflow))
        {
            return Create_Workflow(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.WorkflowDuration))
        {
            return Create_WorkflowDuration(options);
        }

        if (type == typeof(global::Dorroza.Settings.Site.WorkflowTarget))
        {
            // WorkflowTarget is the last Dorroza.Settings.Site check. WorkflowDuration, just
            // above, also appears as a List<WorkflowDuration> branch.
            return Create_WorkflowTarget(options);
        }

        // StationType lives in Dorroza.Settings, not in Dorroza.Settings.Site. It is written by
        // name.
        if (type == typeof(global::Dorroza.Settings.StationType))
        {
            return Create_StationType(options);
        }

        if (type == typeof(global::Dorroza.Settings.SystemApplicationType))
        {
            // SystemApplicationType, also from Dorroza.Settings, has two branches: this one for
            // the plain type and the next for its Nullable form.
            return Create_SystemApplicationType(options);
        }

        if (type == typeof(global::System.Nullable<global::Dorroza.Settings.SystemApplicationType>))
        {
            // typeof(SystemApplicationType?) is Nullable<SystemApplicationType>, a different Type
            // from the plain one. A property declared with the question mark asks for this branch,
            // not the previous one.
            return Create_NullableSystemApplicationType(options);
        }

        if (type == typeof(global::System.Collections.Generic.List<global::Dorroza.Settings.Site.ItemDuration>))
        {
            // Lists match only as the closed List<T> type. A List<ItemDuration> request lands
            // here, while an ItemDuration[] or IList<ItemDuration> request has no branch and
            // returns null. Changing a property from List<T> to another collection shape therefore
            // needs its own check.
            return Create_ListItemDuration(options);
        }

        if (type == typeof(global::System.Collections.Generic.List<global::Dorroza.Settings.Site.KeyIngredientItem>))
        {
            return Create_ListKeyIngredientItem(options);
        }

        if (type == typeof(global::System.Collections.Generic.List<global::Dorroza.Settings.Site.Mapping>))
        {
            // Each List<T> branch resolves the list type as a whole. Reading its elements still
            // relies on the single-type branch for T, such as the Mapping branch higher up.
            return Create_ListMapping(options);
        }

        if (type == typeof(global::System.Collections.Generic.List<global::Dorroza.Settings.Site.ServiceItemTrigger>))
        {
            return Create_ListServiceItemTrigger(options);
        }

        if (type == typeof(global::System.Collections.Generic.List<global::Dorroza.Settings.Site.StationSummaryCounter>))
        {
            return Create_ListStationSummaryCounter(options);
        }

        if (type == typeof(global::System.Collections.Generic.List<global::Dorroza.Settings.Site.StepDestinationStation>))
        {
            return Create_ListStepDestinationStation(options);
        }

        if (type == typeof(global::System.Collections.Generic.List<global::Dorroza.Settings.Site.StepPrintTrigger>))
        {
            return Create_ListStepPrintTrigger(options);
        }

        if (type == typeof(global::System.Collections.Generic.List<global::Dorroza.Settings.Site.WorkflowDuration>))
        {
            // WorkflowDuration is the last settings element type with a List branch. Eight
            // settings types have list branches in all, from ItemDuration to WorkflowDuration.
            return Create_ListWorkflowDuration(options);
        }

        if (type == typeof(global::System.Collections.Generic.List<int>))
        {
            // List<int> and List<string> are the only lists of primitive elements handled. A
            // List<long> or List<Guid> request returns null, even though long and Guid themselves
            // have branches.
            return Create_ListInt32(options);
        }

        if (type == typeof(global::System.Collections.Generic.List<string>))
        {
            return Create_ListString(options);
        }

        if (type == typeof(global::System.DateTimeOffset))
        {
            // DateTimeOffset and DateTimeOffset? are resolved by separate branches. A property
            // typed DateTimeOffset? asks for Nullable<DateTimeOffset>, which the next check
            // matches, not this one. There is no branch for DateTime, so a DateTime request
            // returns null from this resolver.
            return Create_DateTimeOffset(options);
        }

        if (type == typeof(global::System.Nullable<global::System.DateTimeOffset>))
        {
            return Create_NullableDateTimeOffset(options);
        }

        if (type == typeof(global::System.Guid))
        {
            // Guid follows the same plain/nullable pairing as DateTimeOffset and int. The Guid
            // property on this class holds the typed contract for the plain form only.
            return Create_Guid(options);
        }

        if (type == typeof(global::System.Nullable<global::System.Guid>))
        {
            return Create_NullableGuid(options);
        }

        if (type == typeof(global::System.Net.IPAddress))
        {
            // IPAddress is a class, so there is a single branch and no Nullable counterpart. A
            // nullable reference annotation does not create a separate Type to match.
            return Create_IPAddress(options);
        }

        if (type == typeof(global::System.Net.Sockets.AddressFamily))
        {
            // AddressFamily is the framework enum from System.Net.Sockets. With
            // UseStringEnumConverter set on this context, a value such as
            // AddressFamily.InterNetwork is written as the name "InterNetwork" rather than as its
            // number 2.
            return Create_AddressFamily(options);
        }

        if (type == typeof(global::System.TimeOnly))
        {
            // TimeOnly and TimeSpan have no Nullable branch here, unlike int, Guid and
            // DateTimeOffset. A request for TimeOnly? or TimeSpan? therefore returns null.
            return Create_TimeOnly(options);
        }

        if (type == typeof(global::System.TimeSpan))
        {
            return Create_TimeSpan(options);
        }

        if (type == typeof(int))
        {
            // int and int? are handled separately. A request for typeof(int?) skips this check and
            // matches the next one.
            return Create_Int32(options);
        }

        if (type == typeof(global::System.Nullable<int>))
        {
            return Create_NullableInt32(options);
        }

        if (type == typeof(long))
        {
            // long has only the plain form, so a request for long? returns null from this
            // resolver.
            return Create_Int64(options);
        }

        if (type == typeof(string))
        {
            // string is the last check, so a string lookup first runs through all 84 earlier
            // comparisons.
            return Create_String(options);
        }

        // Null is the IJsonTypeInfoResolver signal that this resolver has no contract for the
        // type. Anything not listed above ends here, including derived types, other collection
        // shapes and nullable forms without their own branch. If resolvers are chained, the next
        // one is tried; otherwise the serializer treats the type as unsupported.
        return null;
    }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <c>Days</c>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<Days> Days { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Messaging.TextTrigger"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Messaging.TextTrigger> TextTrigger { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.PrinterConfiguration.BuzzerSound"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.PrinterConfiguration.BuzzerSound> BuzzerSound { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.PrinterConfiguration.PaperRemovalStandBy"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.PrinterConfiguration.PaperRemovalStandBy> PaperRemovalStandBy { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.PrinterConfiguration.SelectBuzzer"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.PrinterConfiguration.SelectBuzzer> SelectBuzzer { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.ButtonConfig"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.ButtonConfig> ButtonConfig { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.Capacity"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Capacity> Capacity { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.CapacitySchedule"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.CapacitySchedule> CapacitySchedule { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.ChannelLimitType"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.ChannelLimitType> ChannelLimitType { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.DayPart"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.DayPart> DayPart { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.Destination"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Destination> Destination { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.DestinationPrintTrigger"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.DestinationPrintTrigger> DestinationPrintTrigger { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.DeviceSettings"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.DeviceSettings> DeviceSettings { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.DisplayMode"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.DisplayMode> DisplayMode { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.GuestMessage"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.GuestMessage> GuestMessage { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.Integration"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Integration> Integration { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.IPAddressType"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.IPAddressType> IPAddressType { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.IPEndpoint"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.IPEndpoint> IPEndpoint { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.Item"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Item> Item { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.ItemDuration"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.ItemDuration> ItemDuration { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.ItemFormat"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.ItemFormat> ItemFormat { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.ItemGroup"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.ItemGroup> ItemGroup { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.KeyIngredient"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.KeyIngredient> KeyIngredient { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.KeyIngredientItem"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.KeyIngredientItem> KeyIngredientItem { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.MakeStationMode"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.MakeStationMode> MakeStationMode { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.Mapping"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Mapping> Mapping { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.MappingProperty"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.MappingProperty> MappingProperty { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.MappingValueType"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.MappingValueType> MappingValueType { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.OrderingChannel"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.OrderingChannel> OrderingChannel { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.Path"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Path> Path { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.PrintConfig"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.PrintConfig> PrintConfig { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.Printer"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Printer> Printer { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.PrinterProfile"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.PrinterProfile> PrinterProfile { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.PrinterType"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.PrinterType> PrinterType { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.PrintTemplate"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.PrintTemplate> PrintTemplate { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.PrintTrigger"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.PrintTrigger> PrintTrigger { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.Priority"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Priority> Priority { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.Reason"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Reason> Reason { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.ServiceItem"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.ServiceItem> ServiceItem { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.ServiceItemTrigger"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.ServiceItemTrigger> ServiceItemTrigger { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.SettingRequest"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingRequest> SettingRequest { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.SettingResult"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingResult> SettingResult { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.SettingsRequest"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingsRequest> SettingsRequest { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.SettingsResult"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SettingsResult> SettingsResult { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.Station"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Station> Station { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.StationSummary"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StationSummary> StationSummary { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.StationSummaryCounter"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StationSummaryCounter> StationSummaryCounter { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.StatusFilterType"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StatusFilterType> StatusFilterType { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.Step"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Step> Step { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.StepDestinationStation"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StepDestinationStation> StepDestinationStation { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.StepDistributionType"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StepDistributionType> StepDistributionType { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.StepPrintTrigger"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.StepPrintTrigger> StepPrintTrigger { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.SystemSettings"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.SystemSettings> SystemSettings { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.Threshold"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Threshold> Threshold { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.Workflow"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.Workflow> Workflow { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.WorkflowDuration"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.WorkflowDuration> WorkflowDuration { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.Site.WorkflowTarget"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.Site.WorkflowTarget> WorkflowTarget { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.StationType"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.StationType> StationType { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::Dorroza.Settings.SystemApplicationType"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Dorroza.Settings.SystemApplicationType> SystemApplicationType { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::System.DateTimeOffset"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.DateTimeOffset> DateTimeOffset { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::System.Guid"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Guid> Guid { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::System.Net.IPAddress"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Net.IPAddress> IPAddress { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::System.Net.Sockets.AddressFamily"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Net.Sockets.AddressFamily> AddressFamily { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::System.TimeOnly"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.TimeOnly> TimeOnly { get; }

    /// <summary>
    /// Gets the <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::System.TimeSpan"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.TimeSpan> TimeSpan { get; }
}
