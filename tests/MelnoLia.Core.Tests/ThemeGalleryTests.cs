/*
 * Renders ThemeGallery with a fixed theme list and checks which cards appear and in what order,
 * their marks and badges, the buttons each card offers, the callbacks clicks raise, and the
 * loading, error and empty states. The list holds one template, two custom themes of "acme" (one
 * cloned from the template) and one of "other", so filtering by domain shows.
 */
using MelnoLia.Core.Components;
using Info = MelnoLia.Core.Components.ThemeGallery.ThemeInfo;

namespace MelnoLia.Core.Tests;

public class ThemeGalleryTests : HostContext
{
    private static List<Info> Themes() =>
    [
        new() { Id = "ocean", Name = "Ocean", IsTemplate = true },
        new() { Id = "mine", Name = "Mine", DomainId = "acme", SourceTemplateId = "ocean" },
        new() { Id = "plain", Name = "Plain", DomainId = "acme" },
        new() { Id = "theirs", Name = "Theirs", DomainId = "other" },
    ];

    [Fact]
    public void Shows_templates_and_the_domains_custom_themes_with_marks_badges_and_callbacks()
    {
        var calls = new List<string>();
        var cut = Render<ThemeGallery>(ps => ps
            .Add(p => p.Themes, Themes())
            .Add(p => p.DomainId, "acme")
            .Add(p => p.SelectedThemeId, "mine")
            .Add(p => p.ActiveThemeId, "ocean")
            .Add(p => p.OnThemeSelected, id => calls.Add("select " + id))
            .Add(p => p.OnCloneRequested, id => calls.Add("clone " + id))
            .Add(p => p.OnEditRequested, id => calls.Add("edit " + id))
            .Add(p => p.OnDeleteRequested, id => calls.Add("delete " + id)));

        // With DomainId "acme", the template comes first and the "other" theme is left out.
        Assert.Equal(new[] { "Ocean", "Mine", "Plain" }, cut.FindAll(".theme-name").Select(e => e.TextContent));
        Assert.Contains("Your Custom Themes", cut.Markup);
        var cards = cut.FindAll(".theme-card");
        Assert.Equal(new[] { false, true, false }, cards.Select(c => c.ClassList.Contains("selected")));
        Assert.Equal(new[] { "Template", "Active" }, cards[0].QuerySelectorAll(".theme-badge").Select(e => e.TextContent));
        Assert.Equal("Custom", cards[1].QuerySelector(".theme-badge")!.TextContent);
        Assert.Null(cards[2].QuerySelector(".theme-badge"));
        // Templates get no edit button and custom themes no clone button, which fixes which theme
        // each button index below points at.
        Assert.Null(cards[0].QuerySelector(".btn-edit"));
        Assert.Null(cards[1].QuerySelector(".btn-clone"));

        // Traced: the Mine card selects mine; the only clone button is Ocean's; edit buttons sit
        // on Mine and Plain, so index 1 is Plain; the first delete button is Mine's. Each click
        // must raise exactly one callback.
        cards[1].Click();
        cut.Find(".btn-clone").Click();
        cut.FindAll(".btn-edit")[1].Click();
        cut.FindAll(".btn-delete")[0].Click();

        Assert.Equal(new[] { "select mine", "clone ocean", "edit plain", "delete mine" }, calls);
    }

    [Fact]
    public void Without_a_domain_every_custom_theme_shows()
    {
        // Without DomainId, custom themes of every domain show; hiding templates leaves only those
        // three.
        var cut = Render<ThemeGallery>(ps => ps.Add(p => p.Themes, Themes()).Add(p => p.ShowTemplates, false));

        Assert.Equal(new[] { "Mine", "Plain", "Theirs" }, cut.FindAll(".theme-name").Select(e => e.TextContent));
        Assert.Contains("Custom Themes", cut.Find(".section-title").TextContent);
    }

    [Fact]
    public void Shows_loading_then_error_with_Retry_then_empty_state()
    {
        var retries = 0;
        var cut = Render<ThemeGallery>(ps => ps
            .Add(p => p.IsLoading, true)
            .Add(p => p.ErrorMessage, "Load failed")
            .Add(p => p.OnLoadThemes, () => retries++));
        // Loading takes precedence: while IsLoading is true the error state is not rendered.
        Assert.NotNull(cut.Find(".loading-state"));
        Assert.Empty(cut.FindAll(".error-state"));

        cut.Render(ps => ps.Add(p => p.IsLoading, false));
        Assert.Contains("Load failed", cut.Find(".error-state").TextContent);
        cut.Find(".btn-retry").Click();
        Assert.Equal(1, retries);

        // Parameters not passed again keep earlier values, so IsLoading stays false; the only
        // theme belongs to "other", so filtering for "acme" leaves nothing and the empty state
        // shows.
        cut.Render(ps => ps.Add(p => p.ErrorMessage, (string?)null)
            .Add(p => p.Themes, [new Info { Id = "x", DomainId = "other" }])
            .Add(p => p.DomainId, "acme"));
        Assert.Contains("No themes available", cut.Find(".empty-state").TextContent);
    }
}
