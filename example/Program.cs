/*
 * Starts the example Blazor server app: registers interactive components, MelnoLia services and
 * the example navigation endpoints, uses the API layout provider when LayoutApi is set, then maps
 * App with antiforgery and static assets.
 */
using Example;
using Example.Components;
using MelnoLia.Core.Extensions;
using MelnoLia.Core.Services;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddRazorComponents()
    .AddInteractiveServerComponents();

builder.Services.AddMelnoLia();
builder.Services.AddScoped<INavigationEndpointProvider, ExampleEndpoints>();

// With a LayoutApi base URL the tenant layout comes from that API, else from the in-memory provider.
var layoutApi = builder.Configuration["LayoutApi"];
if (!string.IsNullOrEmpty(layoutApi))
{
    builder.Services.AddHttpClient("LayoutApi", client => client.BaseAddress = new Uri(layoutApi));
    // Any plain HttpClient resolved within a scope is this named client, carrying the LayoutApi
    // base address.
    builder.Services.AddScoped(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient("LayoutApi"));
    builder.Services.UseApiLayoutProvider();
}

var app = builder.Build();

app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode();

app.Run();
