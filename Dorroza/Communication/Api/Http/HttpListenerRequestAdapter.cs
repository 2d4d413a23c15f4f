using System.Collections.Specialized;
using System.Net;

namespace Dorroza.Communication.Api.Http
{
	/// <summary>
	/// An internal adapter implementation of <see cref="IHttpListenerRequest"/> for a <see cref="HttpListenerRequest"/>.
	/// </summary>
	internal class HttpListenerRequestAdapter : IHttpListenerRequest
	{
		private readonly HttpListenerRequest _request;

		/// <summary>
		/// Initializes a new instance of the <see cref="HttpListenerRequestAdapter"/> class.
		/// </summary>
		/// <param name="request">The internal <see cref="HttpListenerRequest"/>.</param>
		public HttpListenerRequestAdapter(
			HttpListenerRequest request
		)
		{
			_request = request;
		}

		/// <summary>
		/// Gets the length of the request body in bytes.
		/// </summary>
		public long ContentLength64 =>
			_request.ContentLength64;

		/// <summary>
		/// Gets the content type of the request body.
		/// </summary>
		public string? ContentType =>
			_request.ContentType;

		/// <summary>
		/// Gets the request headers.
		/// </summary>
		public NameValueCollection Headers =>
			_request.Headers;

		/// <summary>
		/// Gets the HTTP method specified by the client.
		/// </summary>
		public string HttpMethod =>
			_request.HttpMethod;

		/// <summary>
		/// Gets a stream containing the request body.
		/// </summary>
		public Runtime.IStream InputStream =>
			new Runtime.StreamAdapter(_request.InputStream);

		/// <summary>
		/// Gets the raw url from the <see cref="HttpListenerRequest"/>.
		/// </summary>
		public string? RawUrl =>
			_request.RawUrl;

		/// <summary>
		/// Gets the client IP address and port number from which the request originated.
		/// </summary>
		public IPEndPoint? RemoteEndPoint =>
			_request.RemoteEndPoint;
	}
}
