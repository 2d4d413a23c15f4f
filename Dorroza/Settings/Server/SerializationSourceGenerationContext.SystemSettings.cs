/*
 * Describes the seventeen serializable properties of SystemSettings to System.Text.Json, so the
 * serializer reads and writes them through prebuilt delegates instead of finding members by
 * reflection at run time. The single method fills an array slot by slot. Each slot first gets a
 * JsonPropertyInfoValues record that names the property and holds its CLR type, a getter and a
 * setter. That record is then turned into a JsonPropertyInfo bound to the options passed in. Slots
 * 0 to 11 cover members declared on SystemSettings, and slots 12 to 16 cover members declared on
 * Setting.
 */
namespace Dorroza.Settings.Server
{
	internal partial class SerializationSourceGenerationContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
	{
		/// <summary>
		/// Builds and returns a new array on every call and caches nothing here, so the options
		/// argument decides the naming policy, converters, ignore rules and number handling for
		/// every entry. Each of the seventeen slots is assigned before the return, so no element of
		/// the result is null.
		/// </summary>
		private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] SystemSettingsPropInit(global::System.Text.Json.JsonSerializerOptions options)
		{
			// The length 17 must equal the number of assignments below. To add a property, raise
			// this count and use the next free index. Otherwise the new assignment throws
			// IndexOutOfRangeException, or a slot left unassigned stays null.
			global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[17];

			// The generic argument must match the property's exact type, int? here. It also fixes
			// the type the getter returns and the setter accepts, and it must agree with the type
			// passed to GetProperty in the attribute factory below.
			var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
			{
				// Converter, IgnoreCondition, NumberHandling and JsonPropertyName are null here,
				// so each falls back to the options. The JSON name is therefore
				// "AdvanceOrderThreshold" unless the options carry a naming policy. The getter and
				// setter cast the boxed instance, so an object of another type throws
				// InvalidCastException. The lambdas are static and capture nothing, so one
				// delegate instance serves every call.
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::Dorroza.Settings.Site.SystemSettings),
				Converter = null,
				Getter = static obj => ((global::Dorroza.Settings.Site.SystemSettings)obj).AdvanceOrderThreshold,
				Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SystemSettings)obj).AdvanceOrderThreshold = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "AdvanceOrderThreshold",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SystemSettings).GetProperty("AdvanceOrderThreshold", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int?), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			// CreatePropertyInfo merges the record with the options to produce the runtime
			// descriptor. From here on the serializer calls the stored getter and setter delegates
			// directly when it handles this property.
			properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

			// Same shape as slot 0. Because DefaultWorkflow is int?, a JSON null deserializes to
			// null rather than failing, and a null value is written as JSON null unless the
			// options' ignore condition skips nulls.
			var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::Dorroza.Settings.Site.SystemSettings),
				Converter = null,
				Getter = static obj => ((global::Dorroza.Settings.Site.SystemSettings)obj).DefaultWorkflow,
				Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SystemSettings)obj).DefaultWorkflow = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "DefaultWorkflow",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SystemSettings).GetProperty("DefaultWorkflow", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int?), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			// Slot 1 is filled. Every slot keeps its position in the array, so moving a block also
			// means renumbering its index and the indices of the blocks that follow it.
			properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

			// The bool entries start here. A non-nullable bool has no null state, so with the
			// default converter a JSON null for GuestExperience makes deserialization throw
			// JsonException instead of leaving the value unchanged.
			var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
			{
				// AttributeProviderFactory only stores a delegate, so the GetProperty reflection
				// call runs when something asks for this property's attributes, not when the
				// record is built. The lookup matches public or non-public instance properties
				// named GuestExperience of type bool with an empty parameter list, which excludes
				// indexers.
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::Dorroza.Settings.Site.SystemSettings),
				Converter = null,
				Getter = static obj => ((global::Dorroza.Settings.Site.SystemSettings)obj).GuestExperience,
				Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SystemSettings)obj).GuestExperience = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "GuestExperience",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SystemSettings).GetProperty("GuestExperience", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			// Slot 2 is filled. Slots 3 through 7 repeat the bool pattern with only the member
			// name changed.
			properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

			// FulfillmentBatchVisible is a bool, so JSON true and false map directly to it and a
			// JSON null is rejected as described for slot 2.
			var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::Dorroza.Settings.Site.SystemSettings),
				Converter = null,
				Getter = static obj => ((global::Dorroza.Settings.Site.SystemSettings)obj).FulfillmentBatchVisible,
				Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SystemSettings)obj).FulfillmentBatchVisible = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "FulfillmentBatchVisible",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SystemSettings).GetProperty("FulfillmentBatchVisible", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

			// ItemTimingVisible uses the same bool handling. The getter returns the bool value,
			// which is boxed wherever the serializer reads it as object.
			var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::Dorroza.Settings.Site.SystemSettings),
				Converter = null,
				Getter = static obj => ((global::Dorroza.Settings.Site.SystemSettings)obj).ItemTimingVisible,
				Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SystemSettings)obj).ItemTimingVisible = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "ItemTimingVisible",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SystemSettings).GetProperty("ItemTimingVisible", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			// Slot 4 is filled. When adding a new bool property, copy one of these blocks and
			// change the name in all four places: getter, setter, PropertyName and the GetProperty
			// string.
			properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

			// OrderTimingVisible follows the same pattern. If the string in GetProperty does not
			// match the property name, attribute lookup gets null instead of this property's
			// attributes, while the getter and setter still work because they are compiled against
			// the member itself.
			var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::Dorroza.Settings.Site.SystemSettings),
				Converter = null,
				Getter = static obj => ((global::Dorroza.Settings.Site.SystemSettings)obj).OrderTimingVisible,
				Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SystemSettings)obj).OrderTimingVisible = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "OrderTimingVisible",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SystemSettings).GetProperty("OrderTimingVisible", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

			// RejectItemVisible is another non-nullable bool declared on SystemSettings.
			var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::Dorroza.Settings.Site.SystemSettings),
				Converter = null,
				Getter = static obj => ((global::Dorroza.Settings.Site.SystemSettings)obj).RejectItemVisible,
				Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SystemSettings)obj).RejectItemVisible = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "RejectItemVisible",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SystemSettings).GetProperty("RejectItemVisible", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

			// DynamicDurations is the last bool declared on SystemSettings. Its JSON name comes
			// from PropertyName, adjusted by any naming policy in the options.
			var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::Dorroza.Settings.Site.SystemSettings),
				Converter = null,
				Getter = static obj => ((global::Dorroza.Settings.Site.SystemSettings)obj).DynamicDurations,
				Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SystemSettings)obj).DynamicDurations = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "DynamicDurations",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SystemSettings).GetProperty("DynamicDurations", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

			// The nullable int entries resume here with StaleOrderThreshold. As with slots 0 and
			// 1, an absent or null JSON value leaves the property null, so code that reads it must
			// handle the no-value case.
			var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::Dorroza.Settings.Site.SystemSettings),
				Converter = null,
				Getter = static obj => ((global::Dorroza.Settings.Site.SystemSettings)obj).StaleOrderThreshold,
				Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SystemSettings)obj).StaleOrderThreshold = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "StaleOrderThreshold",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SystemSettings).GetProperty("StaleOrderThreshold", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int?), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			// Slot 8 is filled. Slots 9 to 11 are also int? and differ only in name.
			properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

			// FailedOrderPrinter is an int?. NumberHandling is null, so whether a quoted number
			// such as "12" is accepted depends on the options. With default options, only a bare
			// numeric token is read.
			var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::Dorroza.Settings.Site.SystemSettings),
				Converter = null,
				Getter = static obj => ((global::Dorroza.Settings.Site.SystemSettings)obj).FailedOrderPrinter,
				Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SystemSettings)obj).FailedOrderPrinter = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "FailedOrderPrinter",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SystemSettings).GetProperty("FailedOrderPrinter", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int?), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info9);

			// FailedOrderPrintTemplate follows the same int? pattern, with a getter and setter
			// cast to SystemSettings.
			var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::Dorroza.Settings.Site.SystemSettings),
				Converter = null,
				Getter = static obj => ((global::Dorroza.Settings.Site.SystemSettings)obj).FailedOrderPrintTemplate,
				Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SystemSettings)obj).FailedOrderPrintTemplate = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "FailedOrderPrintTemplate",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SystemSettings).GetProperty("FailedOrderPrintTemplate", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int?), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info10);

			// FailedOrderItemPrintTemplate is the last member declared on SystemSettings. The
			// slots after it belong to Setting.
			var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
			{
				IsProperty = true,
				IsPublic = true,
				IsVirtual = false,
				DeclaringType = typeof(global::Dorroza.Settings.Site.SystemSettings),
				Converter = null,
				Getter = static obj => ((global::Dorroza.Settings.Site.SystemSettings)obj).FailedOrderItemPrintTemplate,
				Setter = static (obj, value) => ((global::Dorroza.Settings.Site.SystemSettings)obj).FailedOrderItemPrintTemplate = value,
				IgnoreCondition = null,
				HasJsonInclude = false,
				IsExtensionData = false,
				NumberHandling = null,
				PropertyName = "FailedOrderItemPrintTemplate",
				JsonPropertyName = null,
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.SystemSettings).GetProperty("FailedOrderItemPrintTemplate", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int?), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info11);

			// From this slot on, DeclaringType, both casts and the attribute lookup use Setting
			// instead of SystemSettings. The instance passed in must therefore be castable to
			// Setting. Change is a Guid?, which the default converter writes as a JSON string, and
			// a JSON null leaves it null.
			var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Guid?>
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
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Change", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.Guid?), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			// Slot 12 is filled. The remaining slots describe Setting members in the same way.
			properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info12);

			// Disabled is a non-nullable bool on Setting, so a JSON null is rejected just as for
			// the earlier bool slots.
			var info13 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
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
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Disabled", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info13);

			// Deleted is another bool declared on Setting. It is read and written through a cast
			// to Setting, not to SystemSettings.
			var info14 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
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
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Deleted", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			properties[14] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info14);

			// Number is a plain int, not int?, so JSON null is rejected and a missing property
			// leaves whatever value the instance already had. A value outside the Int32 range
			// fails to read instead of wrapping around.
			var info15 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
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
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Number", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			properties[15] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info15);

			// Updated is a non-nullable DateTimeOffset. The default converter writes it as an ISO
			// 8601 string that keeps the offset, and it expects that string form when reading.
			var info16 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTimeOffset>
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
				AttributeProviderFactory = static () => typeof(global::Dorroza.Settings.Site.Setting).GetProperty("Updated", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.DateTimeOffset), global::System.Array.Empty<global::System.Type>(), modifiers: null),
			};

			// Slot 16 is the final index, which matches the array length of 17 set at the top.
			properties[16] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info16);

			// Returns the filled array. The method keeps no reference to it, so whatever the
			// caller does with the array does not affect later calls.
			return properties;
		}
	}
}
