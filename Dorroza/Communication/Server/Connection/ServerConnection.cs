/*
 * Sends HTTP requests through an injected client and maps failures to
 * ServerCommunicationException. Each public method follows the same order: it runs the send inside
 * ProtectAsync, which maps transport, circuit-breaker and timeout failures to NotAvailable. It
 * then passes the response to CheckResponse, which throws on a non-success status. Methods that
 * return a value finally deserialize JSON in ProcessReply, again under ProtectAsync, or hand back
 * the raw content. Cancellation passes through unchanged.
 */
using Dorroza.Net.Http;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Dorroza.Communication.Server.Connection
{
  class ServerConnection : IServerConnection
  {
    private readonly IHttpClient _httpClient;

    public ServerConnection(IHttpClient httpClient)
    {
      _httpClient = httpClient;
    }

    public async Task MakeRequestAsync(string path, CancellationToken cancellationToken)
    {
      // The send runs inside a lambda, so the response is captured through this local.
      // ProtectAsync either lets the lambda finish or throws, which is why the response can be
      // treated as non-null afterwards.
      HttpResponseMessage? response = null;

      await ProtectAsync(async () =>
        response = await _httpClient.PostAsync(path, null, cancellationToken)
      );

      CheckResponse(response!);
    }

    public async Task<TReply> MakeRequestAsync<TReply>(
        string path,
        JsonSerializerOptions serializationOptions,
        CancellationToken cancellationToken
    )
    {
      HttpResponseMessage? response = null;

      await ProtectAsync(async () =>
        response = await _httpClient.GetAsync(path, cancellationToken)
      );

      CheckResponse(response!);

      return await ProcessReply<TReply>(response!, serializationOptions, cancellationToken);
    }

    public async Task MakeRequestAsync<TRequest>(
        string path,
        TRequest request,
        JsonSerializerOptions serializationOptions,
        CancellationToken cancellationToken
    )
    {
      HttpResponseMessage? response = null;

      await ProtectAsync(async () =>
        response = await _httpClient.PostAsJsonAsync(path, request, serializationOptions, cancellationToken)
      );

      CheckResponse(response!);
    }

    public async Task<TReply> MakeRequestAsync<TRequest, TReply>(
        string path,
        TRequest request,
        JsonSerializerOptions serializationOptions,
        CancellationToken cancellationToken
    )
    {
      HttpResponseMessage? response = null;

      await ProtectAsync(async () =>
        response = await _httpClient.PostAsJsonAsync(path, request, serializationOptions, cancellationToken)
      );

      CheckResponse(response!);

      return await ProcessReply<TReply>(response!, serializationOptions, cancellationToken);
    }

    public async Task MakeDeleteRequestAsync(string path, CancellationToken cancellationToken)
    {
      HttpResponseMessage? response = null;

      HttpRequestMessage request = new(HttpMethod.Delete, path);

      await ProtectAsync(async () =>
        response = await _httpClient.SendAsync(request, cancellationToken)
      );

      CheckResponse(response!);
    }

    public async Task MakeRawRequestAsync(string path, HttpContent content, CancellationToken cancellationToken)
    {
      HttpResponseMessage? response = null;

      await ProtectAsync(async () =>
        response = await _httpClient.PostAsync(path, content, cancellationToken)
      );

      CheckResponse(response!);
    }

    /// <summary>
    /// Returns the content without reading it, and the response is not disposed here, so the caller
    /// can still read the body.
    /// </summary>
    public async Task<HttpContent> MakeRawRequestAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
      HttpResponseMessage? response = null;

      await ProtectAsync(async () =>
        response = await _httpClient.SendAsync(request, cancellationToken)
      );

      CheckResponse(response!);

      return response!.Content;
    }

    private static void CheckResponse(HttpResponseMessage response)
    {
      if (!response.IsSuccessStatusCode)
      {
        // Without a reason phrase, the message falls back to the status name, e.g. "Status Code
        // NotFound" for a 404.
        var reason = response.ReasonPhrase ?? $"Status Code {response.StatusCode}";

        // A 401 is classed as NotAvailable and every other non-success status as Error. Both keep
        // the status code, so callers such as the activation status check can inspect it.
        if (response.StatusCode == HttpStatusCode.Unauthorized)
        {
          throw new ServerCommunicationException(ServerResult.NotAvailable, reason, response.StatusCode);
        }

        throw new ServerCommunicationException(ServerResult.Error, reason, response.StatusCode);
      }
    }

    private static async Task<TReply> ProcessReply<TReply>(
        HttpResponseMessage response,
        JsonSerializerOptions serializationOptions,
        CancellationToken cancellationToken
    )
    {
      // A 204 has no body to parse, so the default of TReply (null for reference types) is
      // returned without reading JSON.
      if (response.StatusCode == HttpStatusCode.NoContent)
      {
        return default!;
      }

      TReply? reply = default;

      // Deserialization also runs under ProtectAsync, so malformed JSON reaches the catch-all
      // branch and becomes a ServerCommunicationException with Result Error.
      await ProtectAsync(async () =>
        reply = await response.Content.ReadFromJsonAsync<TReply>(serializationOptions, cancellationToken)
      );

      return reply!;
    }

    /// <summary>
    /// Catch order matters. Transport and resilience exceptions map to NotAvailable, keeping only
    /// their message. Cancellation, including TaskCanceledException, which derives from
    /// OperationCanceledException, is rethrown untouched. Anything else becomes Error with the
    /// original kept as inner exception. CheckResponse runs outside this wrapper, so its exceptions
    /// reach the caller unwrapped.
    /// </summary>
    private static async Task ProtectAsync(Func<Task> action)
    {
      try
      {
        await action.Invoke();
      }
      catch (HttpRequestException innerException)
      {
        throw new ServerCommunicationException(ServerResult.NotAvailable, innerException.Message);
      }
      catch (WebException innerException)
      {
        throw new ServerCommunicationException(ServerResult.NotAvailable, innerException.Message);
      }
      catch (Polly.CircuitBreaker.BrokenCircuitException innerException)
      {
        throw new ServerCommunicationException(ServerResult.NotAvailable, innerException.Message);
      }
      catch (Polly.Timeout.TimeoutRejectedException innerException)
      {
        throw new ServerCommunicationException(ServerResult.NotAvailable, innerException.Message);
      }
      catch (OperationCanceledException)
      {
        throw;
      }
      catch (Exception exception)
      {
        throw new ServerCommunicationException(exception);
      }
    }
  }
}
