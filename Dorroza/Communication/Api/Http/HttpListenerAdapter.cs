using System.Net;

namespace Dorroza.Communication.Api.Http
{
	/// <summary>
	/// An internal adapter implementation of <see cref="IHttpListener"/> for a <see cref="HttpListener"/>.
	/// </summary>
	internal class HttpListenerAdapter : IHttpListener
	{
		private readonly HttpListener _httpListener;

		private readonly IHttpListenerPrefixCollection _prefixes;

		/// <summary>
		/// Initializes a new instance of the <see cref="HttpListenerAdapter"/> class.
		/// </summary>
		/// <param name="httpListener">The internal <see cref="HttpListener"/> to wrap.</param>
		public HttpListenerAdapter(
			HttpListener httpListener
		)
		{
			_httpListener = httpListener;
			// Wrapped once, so every Prefixes call edits the same underlying collection.
			_prefixes = new HttpListenerPrefixCollectionAdapter(httpListener.Prefixes);
		}

		/// <summary>
		/// Checks if this listener instance is currently listening.
		/// </summary>
		public bool IsListening =>
			_httpListener.IsListening;

		/// <summary>
		/// Gets a collection for configuring this listener to receive traffic on specific IP address/ports.
		/// </summary>
		public IHttpListenerPrefixCollection Prefixes =>
			_prefixes;

		/// <summary>
		/// Closes and disposes this listener instance.
		/// </summary>
		public void Dispose()
		{
			// Close both stops the listener and releases it.
			_httpListener.Close();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Waits for context from the listener.
		/// </summary>
		public async Task<IHttpListenerContext> GetContextAsync() =>
			new HttpListenerContextAdapter(await _httpListener.GetContextAsync());

		/// <summary>
		/// Starts the <see cref="IHttpListener"/>.
		/// </summary>
		public void Start()
		{
			_httpListener.Start();
		}

		/// <summary>
		/// Stops the <see cref="IHttpListener"/>.
		/// </summary>
		public void Stop()
		{
			_httpListener.Stop();
		}
	}
}
