namespace Dorroza.Communication.Api.Authorization
{
	/// <summary>
	/// Provides a result from authorization.
	/// </summary>
	/// <param name="code">The <see cref="AuthorizeResultCode"/>.</param>
	/// <param name="application">The application identifier.</param>
	internal class AuthorizeResult(
		AuthorizeResultCode code,
		Guid? application = null
	)
	{
		/// <summary>
		/// Gets the application identifier.
		/// </summary>
		internal Guid? Application { get; } = application;

		/// <summary>
		/// Gets the result code of the authorization.
		/// </summary>
		internal AuthorizeResultCode Code { get; } = code;
	}
}
