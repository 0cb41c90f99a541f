using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MelnoLia.Core.Http;

/// <summary>
/// Base class for UI-side BFF API clients. Each domain client gets an HttpClient
/// injected into a typed client, a handful of json read/post helpers, and a couple of
/// soft-fail overloads for endpoints that are allowed to 404/204.
///
/// Extracting the shape here keeps each domain client focused on its actual
/// endpoint knowledge instead of copy-pasting the same helper stack again.
/// </summary>
public abstract class BffApiClientBase
{
    /// <summary>The raw client, for endpoints that have no special shaping (binary IO, form upload, etc.).</summary>
    protected HttpClient Http { get; }

    /// <summary>
    /// The client's base address, handlers and lifetime come from whoever constructs it; this class
    /// only adds request and read helpers on top.
    /// </summary>
    protected BffApiClientBase(HttpClient http)
    {
        // Failing here surfaces a missing HttpClient registration at construction rather than as a
        // null reference on the first request.
        Http = http ?? throw new ArgumentNullException(nameof(http));
    }

    /// <summary>Default options for every BFF client: web-cased, enum-as-string.</summary>
    protected static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter() },
    };

    /// <summary>GET and deserialize. Throws on non-2xx (loud - caller decides what to show).</summary>
    protected async Task<T> GetJsonAsync<T>(string requestUri, CancellationToken ct = default)
    {
        // The response is disposed when this method returns, after ReadAsync below has read it.
        using var response = await Http.GetAsync(requestUri, ct).ConfigureAwait(false);
        // Status is checked before reading, so an error body is never deserialized into T.
        response.EnsureSuccessStatusCode();
        return await ReadAsync<T>(response, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// GET that treats 404 and 204 as null, leaving every other non-2xx to throw - for "does this exist yet?"
    /// poll endpoints that flip from absent to present.
    /// </summary>
    protected Task<T?> GetOrDefaultAsync<T>(string requestUri, CancellationToken ct = default)
        => SendOrDefaultAsync<T>(() => Http.GetAsync(requestUri, ct), ct, HttpStatusCode.NotFound, HttpStatusCode.NoContent);

    /// <summary>POST with a JSON body and read the typed response. Throws on non-2xx.</summary>
    protected async Task<TResponse> PostJsonAsync<TRequest, TResponse>(string requestUri, TRequest body, CancellationToken ct = default)
    {
        // JsonOptions is passed so request bodies use the same casing and enum-as-string rules
        // that responses are read with.
        using var response = await Http.PostAsJsonAsync(requestUri, body, JsonOptions, ct).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        return await ReadAsync<TResponse>(response, ct).ConfigureAwait(false);
    }

    /// <summary>POST with a JSON body, for commands that return only a status. Throws on non-2xx.</summary>
    protected async Task<HttpResponseMessage> PostJsonAsync<TRequest>(string requestUri, TRequest body, CancellationToken ct = default)
    {
        // The response is handed back undisposed; the caller owns it and can still read headers or
        // content.
        var response = await Http.PostAsJsonAsync(requestUri, body, JsonOptions, ct).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        return response;
    }

    /// <summary>PUT with a JSON body and read the typed response. Throws on non-2xx.</summary>
    protected async Task<TResponse> PutJsonAsync<TRequest, TResponse>(string requestUri, TRequest body, CancellationToken ct = default)
    {
        using var response = await Http.PutAsJsonAsync(requestUri, body, JsonOptions, ct).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        return await ReadAsync<TResponse>(response, ct).ConfigureAwait(false);
    }

    /// <summary>PUT with a JSON body, for endpoints that return only 204. Throws on non-2xx.</summary>
    protected async Task PutJsonAsync<TRequest>(string requestUri, TRequest body, CancellationToken ct = default)
    {
        // Any body the server sends is left unread; only the status matters to this overload.
        using var response = await Http.PutAsJsonAsync(requestUri, body, JsonOptions, ct).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
    }

    /// <summary>DELETE. Throws on non-2xx.</summary>
    protected async Task DeleteAsync(string requestUri, CancellationToken ct = default)
    {
        using var response = await Http.DeleteAsync(requestUri, ct).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// Send and return null instead of throwing for any listed status code - the shared shape
    /// behind "degrade gracefully rather than erroring the whole page" overloads.
    /// </summary>
    protected async Task<T?> SendOrNullOn<T>(Func<Task<HttpResponseMessage>> send, HttpStatusCode[] degradeOn, CancellationToken ct = default)
        => await SendOrDefaultAsync<T>(send, ct, degradeOn).ConfigureAwait(false);

    /// <summary>
    /// A status listed in degradeOn wins over the success check, so listing a 2xx code such as 204
    /// short-circuits before the body is read.
    /// </summary>
    private async Task<T?> SendOrDefaultAsync<T>(Func<Task<HttpResponseMessage>> send, CancellationToken ct, params HttpStatusCode[] degradeOn)
    {
        using var response = await send().ConfigureAwait(false);
        // An empty degradeOn makes this behave like the throwing helpers: every non-2xx throws.
        if (Array.IndexOf(degradeOn, response.StatusCode) >= 0)
            return default;
        // Statuses that are neither listed nor 2xx still throw HttpRequestException.
        response.EnsureSuccessStatusCode();
        return await ReadAsync<T>(response, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// A 204, or a declared zero-length body, yields default instead of a JSON parse error on empty
    /// input. A missing Content-Length (null) is not zero, so chunked bodies are still parsed.
    /// </summary>
    private static async Task<T?> ReadAsync<T>(HttpResponseMessage response, CancellationToken ct)
    {
        // For a value type T, default here is the zero value, not null, unless T itself is
        // nullable.
        if (response.StatusCode == HttpStatusCode.NoContent || response.Content.Headers.ContentLength == 0)
            return default;
        return await response.Content.ReadFromJsonAsync<T>(JsonOptions, ct).ConfigureAwait(false);
    }
}
