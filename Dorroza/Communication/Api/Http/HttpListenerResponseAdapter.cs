using System.Net;

namespace Dorroza.Communication.Api.Http
{
	/// <summary>
	/// An internal adapter implementation of <see cref="IHttpListenerResponse"/> for a <see cref="HttpListenerResponse"/>.
	/// </summary>
	internal class HttpListenerResponseAdapter : IHttpListenerResponse
	{
		private readonly Runtime.IStream _outputStream;

		private readonly HttpListenerResponse _response;

		/// <summary>
		/// Initializes a new instance of the <see cref="HttpListenerResponseAdapter"/> class.
		/// </summary>
		/// <param name="response">The internal <see cref="HttpListenerResponse"/>.</param>
		public HttpListenerResponseAdapter(
			HttpListenerResponse response
		)
		{
			// The stream adapter is created once, so every caller writes to the same response
			// stream.
			_outputStream = new Runtime.StreamAdapter(response.OutputStream);
			_response = response;
		}

		/// <summary>
		/// Gets or sets the length of the response body in bytes.
		/// </summary>
		public long ContentLength64
		{
			get => _response.ContentLength64;
			set => _response.ContentLength64 = value;
		}

		/// <summary>
		/// Gets a <see cref="Runtime.IStream"/> to use for writing response data.
		/// </summary>
		public Runtime.IStream OutputStream =>
			_outputStream;

		/// <summary>
		/// Gets or sets the HTTP status code to send to the client.
		/// </summary>
		public int StatusCode
		{
			get => _response.StatusCode;
			set => _response.StatusCode = value;
		}

		/// <summary>
		/// Closes the response.
		/// </summary>
		public void Close()
		{
			// Closing sends the response and ends this context.
			_response.Close();
		}
	}
}
