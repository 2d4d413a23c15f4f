namespace Dorroza.Communication.Server.Connection;

/// <summary>
/// Server result state representing the result of a server operation.
/// </summary>
public enum ServerResult
{
	/// <summary>
	/// Mandatory error or exception.
	/// </summary>
	Error,

	/// <summary>
	/// No server communication.
	/// </summary>
	NotAvailable,

	/// <summary>
	/// Successfull operation.
	/// </summary>
	Success
}
