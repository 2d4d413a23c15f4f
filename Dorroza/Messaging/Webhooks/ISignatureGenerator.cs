namespace Dorroza.Messaging.Webhooks;

/// <summary>
/// Signs a webhook payload with the application's secret.
/// </summary>
internal interface ISignatureGenerator
{
    string Generate(string payload, string accessSecret);
}
