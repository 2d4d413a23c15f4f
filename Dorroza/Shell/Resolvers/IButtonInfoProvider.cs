namespace Dorroza.Shell.Resolvers;

/// <summary>
/// The labels and visibility of the order buttons, from the button config of the order's
/// destination.
/// </summary>
internal interface IButtonInfoProvider
{
    string ExpoDoneLabel(int? destination);

    bool ExpoPrintVisible(int? destination);

    string ExpoReadyLabel(int? destination);

    bool ExpoReadyVisible(int? destination);

    string ExpoReleaseLabel(int? destination);

    string FulfillmentDoneLabel(int? destination);

    string FulfillmentReadyLabel(int? destination);

    bool FulfillmentReadyVisible(int? destination);

    string MakeDoneLabel(int? destination);
}
