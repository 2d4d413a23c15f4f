using System.Net;

namespace Dorroza.Communication.Api.Http
{
	/// <summary>
	/// An internal adapter implementation of <see cref="IHttpListenerPrefixCollection"/> for a <see cref="HttpListenerPrefixCollection"/>.
	/// </summary>
	internal class HttpListenerPrefixCollectionAdapter : IHttpListenerPrefixCollection
	{
		private readonly HttpListenerPrefixCollection _prefixes;

		/// <summary>
		/// Initializes a new instance of the <see cref="HttpListenerPrefixCollectionAdapter"/> class.
		/// </summary>
		/// <param name="prefixes">The internal <see cref="HttpListenerPrefixCollection"/> to wrap.</param>
		public HttpListenerPrefixCollectionAdapter(
			HttpListenerPrefixCollection prefixes
		)
		{
			_prefixes = prefixes;
		}

		/// <summary>
		/// Adds a prefix to the collection.
		/// </summary>
		/// <param name="uriPrefix">The prefix to add.</param>
		/// <exception cref="ArgumentNullException">
		///	<paramref name="uriPrefix"/> is null.
		/// </exception>
		public void Add(string uriPrefix)
		{
			// Passed straight through, so HttpListener's own prefix format checks apply.
			_prefixes.Add(uriPrefix);
		}
	}
}
