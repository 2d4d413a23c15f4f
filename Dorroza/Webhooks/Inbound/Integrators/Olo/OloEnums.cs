/*
 * Holds the fixed names used when reading Olo webhooks: event type strings, HTTP header names, and
 * enums for platform, delivery method, payment, card network and wallet. Two delivery members
 * carry explicit JSON names because their wire text contains hyphens.
 */
using System.Text.Json.Serialization;

namespace Dorroza.Webhooks.Inbound.Integrators.Olo
{
	internal static class OloEventType
	{
		internal const string OrderPlaced = "OrderPlaced";
		internal const string OrderCancelled = "OrderCancelled";
		internal const string Test = "Test";
	}

	internal static class OloHeader
	{
		internal const string Signature = "X-Olo-Signature";
		internal const string Timestamp = "X-Olo-Timestamp";
		internal const string EventType = "X-Olo-Event-Type";
		internal const string MessageId = "X-Olo-Message-Id";
	}

	internal enum OloClientPlatform
	{
		Web,
		ThirdParty,
		MobileWeb,
		Kiosk,
		Android,
		iOS,
		CallCenter
	}

	internal enum OloDeliveryMethod
	{
		Pickup,
		Delivery,
		Dispatch,
		Curbside,
		/// <summary>
		/// The serialized form is "Drive-Thru", not the member name.
		/// </summary>
		[JsonStringEnumMemberName("Drive-Thru")]
		DriveThru,
		/// <summary>
		/// The member name DineIn differs from its wire text "Eat-In".
		/// </summary>
		[JsonStringEnumMemberName("Eat-In")]
		DineIn,
		Unspecified
	}

	internal enum OloPaymentType // first entry is default if field omitted
	{
		InStore,       // "InStore"
		CreditCard,    // "CreditCard"
		Prepaid,       // "Prepaid"
		GiftCard       // "GiftCard"
	}

	internal enum OloCardNetwork
	{
		Amex,
		Visa,
		Discover,
		Mastercard
	}

	internal enum OloWalletType
	{
		GooglePay,
		ApplePay
	}
}
