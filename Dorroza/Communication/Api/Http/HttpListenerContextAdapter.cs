using System.Net;

namespace Dorroza.Communication.Api.Http
{
	/// <summary>
	/// An internal adaptor implementation of <see cref="IHttpListenerContext"/> for a <see cref="HttpListenerContext"/>.
	/// </summary>
	internal class HttpListenerContextAdapter : IHttpListenerContext
	{
		private readonly IHttpListenerRequest _request;

		private readonly IHttpListenerResponse _response;

		/// <summary>
		/// Creates a new instance of the <see cref="HttpListenerContextAdapter"/> class.
		/// </summary>
		/// <param name="context">The internally wrapped <see cref="HttpListenerContext"/>.</param>
		public HttpListenerContextAdapter(
			HttpListenerContext context
		)
		{
			// Request and response are wrapped once per context.
			_request = new HttpListenerRequestAdapter(context.Request);
			_response = new HttpListenerResponseAdapter(context.Response);
		}

		/// <summary>
		/// Gets the <see cref="IHttpListenerRequest"/> for the request.
		/// </summary>
		public IHttpListenerRequest Request =>
			_request;

		/// <summary>
		/// Gets the <see cref="IHttpListenerResponse"/> for the request.
		/// </summary>
		public IHttpListenerResponse Response =>
			_response;
	}
}
