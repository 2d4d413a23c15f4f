using Dorroza.Communication.Server.Connection;
using System.Text.Json;

namespace Dorroza.Communication.Server.Connection;

/// <summary>
/// Connection to remote server.
/// </summary>
public interface IServerConnection
{
    /// <summary>
    /// Create a GET request without response.
    /// </summary>
    /// <param name="path">Request relative path.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/>.</param>
    Task MakeRequestAsync(string path, CancellationToken cancellationToken);

    /// <summary>
    /// Create a <typeparamref name="TReply"/> reply request.
    /// </summary>
    /// <typeparam name="TReply">Reply type.</typeparam>
    /// <param name="path">Request relative path.</param>
    /// <param name="serializationOptions">Json serializer options for reply.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/>.</param>
    /// <returns>Reply from server.</returns>
    Task<TReply> MakeRequestAsync<TReply>(string path, JsonSerializerOptions serializationOptions, CancellationToken cancellationToken);

    /// <summary>
    /// Create a DELETE request without response.
    /// </summary>
    /// <param name="path">Request relative path.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/>.</param>
    Task MakeDeleteRequestAsync(string path, CancellationToken cancellationToken);
  
    /// <summary>
    /// Create a <typeparamref name="TRequest"/> request without response.
    /// </summary>
    /// <typeparam name="TRequest">Request type.</typeparam>
    /// <param name="path">Request relative path.</param>
    /// <param name="request">The request content.</param>
    /// <param name="serializationOptions">Json serializer options for request.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/>.</param>
    Task MakeRequestAsync<TRequest>(string path, TRequest request, JsonSerializerOptions serializationOptions, CancellationToken cancellationToken);

    /// <summary>
    /// Create a <typeparamref name="TRequest"/> request with response.
    /// </summary>
    /// <typeparam name="TReply">Reply type.</typeparam>
    /// <typeparam name="TRequest">Request type.</typeparam>
    /// <param name="path">Request relative path.</param>
    /// <param name="request">The request content.</param>
    /// <param name="serializationOptions">Json serializer options for request.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/>.</param>
    /// <returns>Reply from server.</returns>
    Task<TReply> MakeRequestAsync<TRequest, TReply>(string path, TRequest request, JsonSerializerOptions serializationOptions, CancellationToken cancellationToken);

    /// <summary>
    /// Creates a raw request with content.
    /// </summary>
    /// <param name="path">Request relative path.</param>
    /// <param name="content">Content to send in body.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/>.</param>
    Task MakeRawRequestAsync(string path, HttpContent content, CancellationToken cancellationToken);

    /// <summary>
    /// Creates a raw request.
    /// </summary>
    /// <param name="request">Http request message.</param>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/>.</param>
    /// <returns>The response content.</returns>
    Task<HttpContent> MakeRawRequestAsync(HttpRequestMessage request, CancellationToken cancellationToken);
}
