/*
 * Tests BffApiClientBase through a small OrdersClient subclass. The client sits over an
 * AnsweringHandler that gives the same canned response to every request and records what was sent.
 * The tests check camel-cased JSON with enums as strings, that every helper throws
 * HttpRequestException on a failure status, which statuses the null-returning helpers turn into
 * null, and how an empty body reads.
 */
using System.Net;
using MelnoLia.Core.Http;

namespace MelnoLia.Core.Tests;

public class BffApiClientTests
{
    /// <summary>
    /// An enum property lets the tests see enums written and read as their names.
    /// </summary>
    public enum Status { Open, Closed }

    public record Order(int Id, Status Status);

    /// <summary>A domain client as a host writes one on the base class.</summary>
    private class OrdersClient(HttpClient http) : BffApiClientBase(http)
    {
        public Task<Order> Get(int id) => GetJsonAsync<Order>($"/orders/{id}");
        public Task<Order?> Find(int id) => GetOrDefaultAsync<Order>($"/orders/{id}");
        public Task<Order> Create(Order order) => PostJsonAsync<Order, Order>("/orders", order);
        public Task<HttpResponseMessage> Send(Order order) => PostJsonAsync("/orders/send", order);
        public Task<Order> Replace(Order order) => PutJsonAsync<Order, Order>($"/orders/{order.Id}", order);
        public Task Update(Order order) => PutJsonAsync($"/orders/{order.Id}", order);
        public Task Delete(int id) => DeleteAsync($"/orders/{id}");
        /// <summary>
        /// SendOrNullOn takes the request as a lambda plus the statuses that should give null; here
        /// only 410 Gone does.
        /// </summary>
        public Task<Order?> Peek(int id) => SendOrNullOn<Order>(() => Http.GetAsync($"/orders/{id}"), [HttpStatusCode.Gone]);
    }

    /// <summary>
    /// A null json gives an empty body. The handler is returned so a test can inspect the recorded
    /// requests.
    /// </summary>
    private static (OrdersClient, AnsweringHandler) Client(HttpStatusCode status, string? json = null)
    {
        var handler = new AnsweringHandler(_ => json == null
            ? new HttpResponseMessage(status) { Content = new ByteArrayContent([]) }
            : AnsweringHandler.Json(json, status));
        return (new OrdersClient(handler.Client()), handler);
    }

    [Fact]
    public async Task Json_helpers_send_and_read_web_cased_json_with_enums_as_strings()
    {
        // Every call gets this same body, so each helper yields Order 7 Closed whatever was sent.
        var (client, handler) = Client(HttpStatusCode.OK, "{\"id\":7,\"status\":\"Closed\"}");

        Assert.Equal(new Order(7, Status.Closed), await client.Get(7));
        Assert.Equal(new Order(7, Status.Closed), await client.Create(new Order(1, Status.Open)));
        Assert.Equal(new Order(7, Status.Closed), await client.Replace(new Order(7, Status.Open)));
        await client.Update(new Order(7, Status.Open));
        await client.Delete(7);

        // Requests[1] is Create's POST, since Get came first. Its body shows camel-cased names and
        // the enum as "Open".
        Assert.Equal("{\"id\":1,\"status\":\"Open\"}", handler.Requests[1].Body);
        Assert.Equal(new[] { "GET", "POST", "PUT", "PUT", "DELETE" }, handler.Requests.Select(r => r.Request.Method.Method));
    }

    [Fact]
    public async Task Every_helper_throws_on_a_non_success_status()
    {
        // A 500 with a JSON body, so only the status can make the helpers fail.
        var (client, _) = Client(HttpStatusCode.InternalServerError, "{}");
        var order = new Order(1, Status.Open);

        await Assert.ThrowsAsync<HttpRequestException>(() => client.Get(1));
        // Find returns null only on 404 and 204, so a 500 still throws.
        await Assert.ThrowsAsync<HttpRequestException>(() => client.Find(1));
        await Assert.ThrowsAsync<HttpRequestException>(() => client.Create(order));
        await Assert.ThrowsAsync<HttpRequestException>(() => client.Send(order));
        await Assert.ThrowsAsync<HttpRequestException>(() => client.Replace(order));
        await Assert.ThrowsAsync<HttpRequestException>(() => client.Update(order));
        await Assert.ThrowsAsync<HttpRequestException>(() => client.Delete(1));
        // Peek lists only Gone, so 500 throws.
        await Assert.ThrowsAsync<HttpRequestException>(() => client.Peek(1));
    }

    [Theory]
    [InlineData(HttpStatusCode.NotFound)]
    [InlineData(HttpStatusCode.NoContent)]
    public async Task GetOrDefaultAsync_gives_null_on_404_and_204(HttpStatusCode status)
    {
        // A body is present, yet the status alone makes Find return null.
        var (client, _) = Client(status, "{\"id\":1}");

        Assert.Null(await client.Find(1));
    }

    [Fact]
    public async Task SendOrNullOn_gives_null_only_on_the_listed_statuses()
    {
        Assert.Null(await Client(HttpStatusCode.Gone, "{}").Item1.Peek(1));
        // Unlike Find, Peek throws on 404 because 404 is not in its list.
        await Assert.ThrowsAsync<HttpRequestException>(() => Client(HttpStatusCode.NotFound, "{}").Item1.Peek(1));
        Assert.Equal(new Order(2, Status.Open), await Client(HttpStatusCode.OK, "{\"id\":2,\"status\":\"Open\"}").Item1.Peek(2));
    }

    [Fact]
    public async Task An_empty_body_reads_as_default()
    {
        // 200 with an empty body: Get and Peek read it as default, which for the Order record is
        // null.
        var (client, _) = Client(HttpStatusCode.OK);

        Assert.Null(await client.Get(1));
        Assert.Null(await client.Peek(1));
    }
}
