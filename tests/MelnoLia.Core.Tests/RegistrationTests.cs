using MelnoLia.Core.Extensions;
using MelnoLia.Core.Layout;
using MelnoLia.Core.Layout.Components;

namespace MelnoLia.Core.Tests;

public class RegistrationTests
{
    [Fact]
    public async Task Options_given_to_AddMelnoLia_decide_the_layout_per_device()
    {
        await using var ctx = new BunitContext();
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        ctx.Services.AddMelnoLia(o => o.DefaultDesktopLayout = LayoutType.BottomNav);

        var cut = ctx.Render<AdaptiveLayout>();

        cut.WaitForAssertion(() => Assert.True(cut.HasComponent<BottomNavLayout>()));
    }
}
