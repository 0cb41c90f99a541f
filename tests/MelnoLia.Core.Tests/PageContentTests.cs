using MelnoLia.Core.Components;
using MelnoLia.Core.Layout.Components;
using MelnoLia.Core.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace MelnoLia.Core.Tests;

public class PageContentTests : HostContext
{
    [Fact]
    public void Page_content_set_after_a_garbage_collection_still_reaches_the_layout()
    {
        var cut = Render<SidebarLayout>();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();

        var layoutService = Services.GetRequiredService<LayoutService>();
        cut.InvokeAsync(() => layoutService.HeaderContent = b => b.AddMarkupContent(0, "<span id=\"late\">Late header</span>"));

        Assert.Equal("Late header", cut.Find(".rz-header #late").TextContent);
    }
}
