using System.Net;
using System.Text.Json;
using MelnoLia.Core.Extensions;
using MelnoLia.Core.Layout;
using MelnoLia.Core.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace MelnoLia.Core.Tests;

public class TenantLayoutProviderTests
{
    [Fact]
    public async Task Api_provider_saves_configs_without_breakpoints_with_the_default_breakpoints()
    {
        var handler = new AnsweringHandler(_ => new HttpResponseMessage(HttpStatusCode.NoContent));
        var provider = new ApiTenantLayoutProvider(handler.Client(), NullLogger<ApiTenantLayoutProvider>.Instance);

        await provider.SaveLayoutConfigAsync(new MelnoLiaOptions().ToTenantLayoutConfig());

        var (request, body) = Assert.Single(handler.Requests);
        Assert.Equal(HttpMethod.Put, request.Method);
        var sent = JsonDocument.Parse(body!).RootElement;
        Assert.Equal(768, sent.GetProperty("tabletBreakpoint").GetInt32());
        Assert.Equal(1024, sent.GetProperty("desktopBreakpoint").GetInt32());
    }
}
