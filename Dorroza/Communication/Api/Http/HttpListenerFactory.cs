using System.Net;

namespace Dorroza.Communication.Api.Http
{
	/// <summary>
	/// An implementation of <see cref="IHttpListenerFactory"/>.
	/// </summary>
	internal class HttpListenerFactory : IHttpListenerFactory
	{
		/// <summary>
		/// Creates a new instance of the <see cref="HttpListenerFactory"/> class.
		/// </summary>
		public HttpListenerFactory()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="IHttpListener"/> class.
		/// </summary>
		public IHttpListener CreateListener() =>
			new HttpListenerAdapter(new HttpListener());
	}
}
