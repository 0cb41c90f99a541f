/*
 * Fakes HTTP for tests in-process: the handler logs each request with its body as text, then
 * returns whatever the supplied function answers; Json builds canned JSON responses and Client
 * binds a fixed base address.
 */
using System.Net;
using System.Text;

namespace MelnoLia.Core.Tests;

/// <summary>
/// Answers HTTP requests in-process with the given function and records each request with its body.
/// </summary>
public class AnsweringHandler(Func<HttpRequestMessage, HttpResponseMessage> answer) : HttpMessageHandler
{
    public List<(HttpRequestMessage Request, string? Body)> Requests { get; } = new();

    public static HttpResponseMessage Json(string json, HttpStatusCode status = HttpStatusCode.OK) =>
        new(status) { Content = new StringContent(json, Encoding.UTF8, "application/json") };

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
    {
        // Requests without content are logged with a null body.
        Requests.Add((request, request.Content == null ? null : await request.Content.ReadAsStringAsync(ct)));
        return answer(request);
    }

    public HttpClient Client() => new(this) { BaseAddress = new Uri("http://layout.test") };
}
