/*
 * Turns one listener context into an HTTP response. The route is found from the raw URL and verb;
 * authorization runs if the route requires it; a JSON body is read, deserialized to the route's
 * request type and validated; then the route handler's Response is written as camel-case JSON.
 * Unknown routes give 404, a missing session 401, a missing permission 403, and an absent,
 * malformed or invalid body 400. Any exception thrown along the way is logged and reported, and a
 * 500 is sent.
 */
using Dorroza.Api.Validation;
using Dorroza.Communication.Api.Authorization;
using Dorroza.Communication.Api.Http;
using Dorroza.Logging;
using Dorroza.Text.Json;
using Microsoft.Extensions.Logging;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;

namespace Dorroza.Communication.Api.Routing;

internal class RequestProcessor : IRequestProcessor
{
    // Constructors

    public RequestProcessor(IRouteMap routeMap, IAuthorizer authorizer, IJsonSerializer jsonSerializer,
        ILogger<Router> logger)
    {
        _authorizer = authorizer;
        _jsonSerializer = jsonSerializer;
        _logger = logger;
        _routeMap = routeMap;
    }

    // Methods

    public async Task ProcessAsync(IHttpListenerContext context, CancellationToken cancellationToken)
    {
        try
        {
            var response = await ProcessRequestAsync(context.Request, cancellationToken);
            await SendResponseAsync(context.Response, response, _logger, cancellationToken);
        }
        catch (Exception exception)
        {
            _logger.LogAndReportError(exception, "Unexpected exception processing request");
            await SendResponseAsync(context.Response,
                new Response(HttpStatusCode.InternalServerError), _logger, cancellationToken);
        }
    }

    // Helpers

    private RouteInfo? GetRoute(IHttpListenerRequest request)
    {
        var path = request.RawUrl;
        // The raw URL, including any query string, is passed to the route map unchanged.
        var verb = HttpMethod.Parse(request.HttpMethod.AsSpan());
        return _routeMap.Get(path, verb);
    }

    private async Task<Response> ProcessRequestAsync(IHttpListenerRequest request, CancellationToken cancellationToken)
    {
        var route = GetRoute(request);
        // The handler receives a null application for routes that need no authorization.
        Guid? application = default;
        if (route == null)
        {
            _logger.LogWarning("Received unknown {Verb} request from {Caller} for {Path}.", request.HttpMethod,
                request.RemoteEndPoint, request.RawUrl);
            return new Response(HttpStatusCode.NotFound);
        }
        // Parameters are extracted before authorization, so even rejected requests are parsed.
        var routeParameters = _routeMap.ExtractParameters(route.Route, request.RawUrl);
        if (route.RequiresAuth)
        {
            // Permission must be set on any route that requires authorization.
            var result = _authorizer.Authorize(request, route.Permission!.Value);
            if (result.Code == AuthorizeResultCode.NoSession)
                return new Response(HttpStatusCode.Unauthorized);
            if (result.Code == AuthorizeResultCode.NoPermission)
                return new Response(HttpStatusCode.Forbidden);
            application = result.Application;
        }
        var data = default(object);
        // Routes without a request type skip body reading entirely, and the handler gets null
        // data.
        if (route.RequestType != null)
        {
            data = await ReadRequestDataAsync(request, route.RequestType, cancellationToken);
            if (data == null)
                return new Response(HttpStatusCode.BadRequest);
            var message = route.Validator.Validate(data);
            if (message != null)
                return new Response(HttpStatusCode.BadRequest, message);
        }
        return await route.HandlerAsync(data, application, routeParameters, cancellationToken);
    }

    private static async Task<byte[]?> ReadContentAsync(IHttpListenerRequest request, CancellationToken cancellationToken)
    {
        // A length of 0 means no body. An unknown length (-1) still reads, using the full buffer
        // size.
        if (request.ContentLength64 == 0)
            return null;
        using (Runtime.IStream input = request.InputStream)
        using (var output = new MemoryStream())
        {
            // For a 100-byte body the buffer is 100 bytes; for 10000 bytes it is 4096, and the
            // loop runs until a read returns 0.
            var bufferSize = request.ContentLength64 > 0
                ? (int)Math.Min(request.ContentLength64, ReadBufferSize)
                : ReadBufferSize;
            var buffer = new byte[bufferSize];
            var read = 0;
            do
            {
                read = await input.ReadAsync(buffer, cancellationToken);
                if (read > 0)
                    await output.WriteAsync(buffer.AsMemory(0, read), cancellationToken);
            }
            while (read > 0);
            return output.ToArray();
        }
    }

    private async Task<object?> ReadRequestDataAsync(IHttpListenerRequest request, Type requestDataType,
        CancellationToken cancellationToken)
    {
        if (!VerifyContentType(request))
            return null;
        var content = await ReadContentAsync(request, cancellationToken);
        if (content == null)
            return null;
        if (content.Length == 0)
            return null;
        // Decoding as UTF-8 matches VerifyContentType, which allows only a UTF-8 charset or none.
        var json = Encoding.UTF8.GetString(content);
        try { return _jsonSerializer.Deserialize(json, requestDataType, _serializerOptions); }
        catch (JsonException) { return null; }
    }

    private async Task SendResponseAsync(IHttpListenerResponse listenerResponse, Response response,
        ILogger logger, CancellationToken cancellationToken)
    {
        // The status code is set before any body is written.
        listenerResponse.StatusCode = (int)response.Code;
        if (response.Data != null)
            await WriteResponseDataAsync(listenerResponse, response.Data, logger, cancellationToken);
        // Failures to close are logged as warnings and not rethrown.
        try { listenerResponse.Close(); }
        catch (HttpListenerException exception)
        {
            _logger.LogWarning(exception, "Failed to close HttpListenerResponseAdapter");
        }
    }

    private static bool VerifyContentType(IHttpListenerRequest request)
    {
        if (string.IsNullOrEmpty(request.ContentType))
            return false;
        if (!MediaTypeHeaderValue.TryParse(request.ContentType, out var headerValue))
            return false;
        // "application/json; charset=utf-8" passes, while "text/json" or "application/json;
        // charset=utf-16" is rejected.
        if (headerValue.MediaType != "application/json")
            return false;
        if (headerValue.CharSet != null)
            if (!string.Equals(headerValue.CharSet, Encoding.UTF8.WebName, StringComparison.OrdinalIgnoreCase))
                return false;
        return true;
    }

    private async Task WriteResponseDataAsync(IHttpListenerResponse listenerResponse, object body, 
        ILogger logger, CancellationToken cancellationToken)
    {
        var json = _jsonSerializer.Serialize(body, _serializerOptions);
        var buffer = Encoding.UTF8.GetBytes(json);
        // The content length is set from the encoded bytes before the output stream is opened.
        listenerResponse.ContentLength64 = buffer.Length;
        using (Runtime.IStream output = listenerResponse.OutputStream)
        {
            try
            {
                await output.WriteAsync(buffer.AsMemory(), cancellationToken);
            }
            catch (HttpListenerException exception)
            {
                // Write failures are logged through the passed logger and not rethrown.
                logger.LogWarning(exception, "Failed to write response data to output stream");
            }
        }
    }

    // Fields

    private readonly IAuthorizer _authorizer;
    private readonly IJsonSerializer _jsonSerializer;
    private readonly ILogger _logger;
    private const int ReadBufferSize = 4096;
    private readonly IRouteMap _routeMap;

    /// <summary>
    /// Shared by reading and writing: OrderId is written as orderId, and incoming "ORDERID" still
    /// binds.
    /// </summary>
    private static readonly JsonSerializerOptions _serializerOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        PropertyNameCaseInsensitive = true
    };

    /// <summary>
    /// Holds a success flag and copies each validation result's ErrorMessage into Errors.
    /// </summary>
    private class ValidateResult
    {
        internal ValidateResult(bool success, List<ValidationResult> details)
        {
            Success = success;
            details.ForEach(i => Errors.Add(i.ErrorMessage));
        }

        internal bool Success { get; }
        internal List<string> Errors { get; } = [];
    }
}
