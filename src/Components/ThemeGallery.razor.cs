/*
 * Splits a theme list supplied by the parent into templates and custom themes and renders each
 * group as a grid of ThemeCard components. When themes are loading, loading failed or no themes
 * match, it shows a loading, error or empty state instead. Themes, loading status and error text
 * all arrive as parameters, and the gallery keeps no state of its own. It asks the parent to load
 * themes only through OnLoadThemes when Retry is pressed. Card events pass through the gallery's
 * handlers, which hand the theme id unchanged to the matching gallery callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace MelnoLia.Core.Components;

/// <summary>
/// Gallery listing theme templates and custom themes.
/// </summary>
public class ThemeGallery : ComponentBase
{
    #region Parameters

    /// <summary>
    /// Domain ID for custom themes.
    /// </summary>
    [Parameter]
    public string? DomainId { get; set; }

    /// <summary>
    /// Currently selected theme ID.
    /// </summary>
    [Parameter]
    public string? SelectedThemeId { get; set; }

    /// <summary>
    /// Currently active theme ID.
    /// </summary>
    [Parameter]
    public string? ActiveThemeId { get; set; }

    /// <summary>
    /// Event callback when a theme is selected.
    /// </summary>
    [Parameter]
    public EventCallback<string> OnThemeSelected { get; set; }

    /// <summary>
    /// Event callback when clone is requested.
    /// </summary>
    [Parameter]
    public EventCallback<string> OnCloneRequested { get; set; }

    /// <summary>
    /// Event callback when edit is requested.
    /// </summary>
    [Parameter]
    public EventCallback<string> OnEditRequested { get; set; }

    /// <summary>
    /// Event callback when delete is requested.
    /// </summary>
    [Parameter]
    public EventCallback<string> OnDeleteRequested { get; set; }

    /// <summary>
    /// Show templates section.
    /// </summary>
    [Parameter]
    public bool ShowTemplates { get; set; } = true;

    /// <summary>
    /// Show custom themes section.
    /// </summary>
    [Parameter]
    public bool ShowCustom { get; set; } = true;

    /// <summary>
    /// List of themes to display.
    /// </summary>
    [Parameter]
    public List<ThemeInfo>? Themes { get; set; }

    /// <summary>
    /// Whether themes are loading.
    /// </summary>
    [Parameter]
    public bool IsLoading { get; set; }

    /// <summary>
    /// Error message if load failed.
    /// </summary>
    [Parameter]
    public string? ErrorMessage { get; set; }

    /// <summary>
    /// Event callback to load themes.
    /// </summary>
    [Parameter]
    public EventCallback OnLoadThemes { get; set; }

    #endregion

    #region Computed Properties

    /// <summary>
    /// Recomputed on every access. A null Themes list counts as empty, so both groups come out
    /// empty instead of throwing.
    /// </summary>
    private List<ThemeInfo> Templates => (Themes ?? new()).Where(t => t.IsTemplate).ToList();
    
    /// <summary>
    /// Custom themes are the non-templates whose DomainId equals the gallery's, compared with
    /// ordinal, case-sensitive string equality; a null or empty gallery DomainId turns the domain
    /// filter off. Example: DomainId "d1" with themes A (template), B (custom, "d1") and C (custom,
    /// "d2") gives Templates [A] and CustomThemes [B]. With no DomainId it gives [B, C]. Templates
    /// are never filtered by domain.
    /// </summary>
    private List<ThemeInfo> CustomThemes => (Themes ?? new()).Where(t => 
        !t.IsTemplate && (string.IsNullOrEmpty(DomainId) || t.DomainId == DomainId)).ToList();

    #endregion

    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "theme-gallery");

        // The three states are exclusive and checked in order: loading wins over an error, and an
        // error hides both lists. Any non-null ErrorMessage, even an empty string, shows the error
        // state.
        if (IsLoading)
        {
            builder.AddMarkupContent(2, "<div class=\"loading-state\"><div class=\"spinner\"></div><span>Loading themes...</span></div>");
        }
        else if (ErrorMessage != null)
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "error-state");
            builder.AddMarkupContent(5, "<span class=\"error-icon\">!</span>");
            builder.OpenElement(6, "span");
            // The message is added as text, so it is encoded rather than rendered as markup.
            builder.AddContent(7, ErrorMessage);
            builder.CloseElement();
            builder.OpenElement(8, "button");
            builder.AddAttribute(9, "class", "btn-retry");
            // Retry is the only place this component invokes OnLoadThemes. Clearing IsLoading and
            // ErrorMessage afterwards is up to the parent, through the parameters it passes.
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadThemesAsync));
            builder.AddContent(11, "Retry");
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            // Each access to these properties runs a new LINQ pass, so the lists are captured once
            // here and reused for the section checks, the loops and the empty-state test.
            var templates = Templates;
            var customThemes = CustomThemes;

            // A section is drawn only when its flag is on and it has at least one theme, so an
            // empty group leaves no heading.
            if (ShowTemplates && templates.Any())
            {
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "theme-section");
                builder.AddMarkupContent(14,
                    "<h4 class=\"section-title\"><svg xmlns=\"http://www.w3.org/2000/svg\" width=\"18\" height=\"18\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\">" +
                    "<path d=\"M14.7 6.3a1 1 0 0 0 0 1.4l1.6 1.6a1 1 0 0 0 1.4 0l3.77-3.77a6 6 0 0 1-7.94 7.94l-6.91 6.91a2.12 2.12 0 0 1-3-3l6.91-6.91a6 6 0 0 1 7.94-7.94l-3.76 3.76z\"></path></svg>" +
                    " Theme Templates</h4>");
                builder.AddMarkupContent(15, "<p class=\"section-desc\">Clone a template to create your own customized theme</p>");
                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "theme-grid");
                foreach (var template in templates)
                {
                    // Every card in this loop shares one sequence number and no key is set, so
                    // Blazor matches existing card instances to themes by position. If Themes is
                    // reordered, the cards are reused in order and receive the parameters of the
                    // new item.
                    builder.OpenComponent<ThemeCard>(18);
                    builder.AddComponentParameter(19, nameof(ThemeCard.Id), template.Id);
                    builder.AddComponentParameter(20, nameof(ThemeCard.Name), template.Name);
                    builder.AddComponentParameter(21, nameof(ThemeCard.BrandName), template.BrandName);
                    builder.AddComponentParameter(22, nameof(ThemeCard.PrimaryColor), template.PrimaryColor);
                    builder.AddComponentParameter(23, nameof(ThemeCard.AccentColor), template.AccentColor);
                    builder.AddComponentParameter(24, nameof(ThemeCard.BackgroundColor), template.BackgroundColor);
                    builder.AddComponentParameter(25, nameof(ThemeCard.TextColor), template.TextColor);
                    builder.AddComponentParameter(26, nameof(ThemeCard.HeaderBgColor), template.HeaderBgColor);
                    builder.AddComponentParameter(27, nameof(ThemeCard.FooterBgColor), template.FooterBgColor);
                    // Template cards always get IsTemplate true and only the selection and clone
                    // callbacks, which fits the single Clone button ThemeCard shows for templates.
                    // SourceTemplateId is not passed.
                    builder.AddComponentParameter(28, nameof(ThemeCard.IsTemplate), true);
                    // IsSelected and IsActive come from comparing the theme's Id with
                    // SelectedThemeId and ActiveThemeId. ThemeInfo.IsActive is not read anywhere
                    // in the gallery.
                    builder.AddComponentParameter(29, nameof(ThemeCard.IsSelected), SelectedThemeId == template.Id);
                    builder.AddComponentParameter(30, nameof(ThemeCard.IsActive), ActiveThemeId == template.Id);
                    // Each callback has this gallery as its receiver, so after a card event the
                    // gallery re-renders as well as running the parent's handler.
                    builder.AddComponentParameter(31, nameof(ThemeCard.OnSelected), EventCallback.Factory.Create<string>(this, HandleThemeSelected));
                    builder.AddComponentParameter(32, nameof(ThemeCard.OnCloneRequested), EventCallback.Factory.Create<string>(this, HandleCloneRequested));
                    builder.CloseComponent();
                }
                builder.CloseElement();
                builder.CloseElement();
            }

            if (ShowCustom && customThemes.Any())
            {
                builder.OpenElement(33, "div");
                builder.AddAttribute(34, "class", "theme-section");
                builder.OpenElement(35, "h4");
                builder.AddAttribute(36, "class", "section-title");
                builder.AddMarkupContent(37,
                    "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"18\" height=\"18\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\">" +
                    "<circle cx=\"12\" cy=\"12\" r=\"10\"></circle>" +
                    "<path d=\"M12 16v-4\"></path>" +
                    "<path d=\"M12 8h.01\"></path></svg> ");
                // The heading reads "Your Custom Themes" when DomainId is set and "Custom Themes"
                // otherwise. The description below stays the same in both cases.
                builder.AddContent(38, string.IsNullOrEmpty(DomainId) ? "Custom Themes" : "Your Custom Themes");
                builder.CloseElement();
                builder.AddMarkupContent(39, "<p class=\"section-desc\">Themes you've customized for this domain</p>");
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "theme-grid");
                foreach (var theme in customThemes)
                {
                    builder.OpenComponent<ThemeCard>(42);
                    builder.AddComponentParameter(43, nameof(ThemeCard.Id), theme.Id);
                    builder.AddComponentParameter(44, nameof(ThemeCard.Name), theme.Name);
                    builder.AddComponentParameter(45, nameof(ThemeCard.BrandName), theme.BrandName);
                    builder.AddComponentParameter(46, nameof(ThemeCard.PrimaryColor), theme.PrimaryColor);
                    builder.AddComponentParameter(47, nameof(ThemeCard.AccentColor), theme.AccentColor);
                    builder.AddComponentParameter(48, nameof(ThemeCard.BackgroundColor), theme.BackgroundColor);
                    builder.AddComponentParameter(49, nameof(ThemeCard.TextColor), theme.TextColor);
                    builder.AddComponentParameter(50, nameof(ThemeCard.HeaderBgColor), theme.HeaderBgColor);
                    builder.AddComponentParameter(51, nameof(ThemeCard.FooterBgColor), theme.FooterBgColor);
                    // Custom cards get IsTemplate false, SourceTemplateId for the Custom badge,
                    // and the edit and delete callbacks. No clone callback is passed, which fits
                    // the buttons ThemeCard shows for non-templates.
                    builder.AddComponentParameter(52, nameof(ThemeCard.IsTemplate), false);
                    builder.AddComponentParameter(53, nameof(ThemeCard.IsSelected), SelectedThemeId == theme.Id);
                    builder.AddComponentParameter(54, nameof(ThemeCard.IsActive), ActiveThemeId == theme.Id);
                    builder.AddComponentParameter(55, nameof(ThemeCard.SourceTemplateId), theme.SourceTemplateId);
                    builder.AddComponentParameter(56, nameof(ThemeCard.OnSelected), EventCallback.Factory.Create<string>(this, HandleThemeSelected));
                    builder.AddComponentParameter(57, nameof(ThemeCard.OnEditRequested), EventCallback.Factory.Create<string>(this, HandleEditRequested));
                    builder.AddComponentParameter(58, nameof(ThemeCard.OnDeleteRequested), EventCallback.Factory.Create<string>(this, HandleDeleteRequested));
                    builder.CloseComponent();
                }
                builder.CloseElement();
                builder.CloseElement();
            }

            // The empty state depends on the filtered lists, not on ShowTemplates or ShowCustom.
            // It appears only when both groups have no themes at all.
            if (!templates.Any() && !customThemes.Any())
            {
                builder.AddMarkupContent(59,
                    "<div class=\"empty-state\"><svg xmlns=\"http://www.w3.org/2000/svg\" width=\"48\" height=\"48\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"1.5\">" +
                    "<rect x=\"3\" y=\"3\" width=\"18\" height=\"18\" rx=\"2\" ry=\"2\"></rect>" +
                    "<path d=\"M3 9h18\"></path>" +
                    "<path d=\"M9 21V9\"></path></svg>" +
                    "<h4>No themes available</h4>" +
                    "<p>No themes found for this domain.</p></div>");
            }
        }

        // Closes the theme-gallery div, which wraps whichever state was rendered.
        builder.CloseElement();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Passes the Retry click on to the parent. The click's MouseEventArgs is dropped because
    /// OnLoadThemes takes no argument.
    /// </summary>
    private async Task LoadThemesAsync()
    {
        await OnLoadThemes.InvokeAsync();
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// This handler and the three below only pass the id from ThemeCard to the gallery callback of
    /// the same kind. A parent therefore binds each callback once on the gallery instead of on
    /// every card.
    /// </summary>
    private async Task HandleThemeSelected(string themeId)
    {
        await OnThemeSelected.InvokeAsync(themeId);
    }

    private async Task HandleCloneRequested(string templateId)
    {
        await OnCloneRequested.InvokeAsync(templateId);
    }

    private async Task HandleEditRequested(string themeId)
    {
        await OnEditRequested.InvokeAsync(themeId);
    }

    private async Task HandleDeleteRequested(string themeId)
    {
        await OnDeleteRequested.InvokeAsync(themeId);
    }

    #endregion

    #region Inner Classes

    /// <summary>
    /// Theme information.
    /// </summary>
    public class ThemeInfo
    {
        /// <summary>
        /// Theme ID.
        /// </summary>
        public string Id { get; set; } = "";

        /// <summary>
        /// Theme name.
        /// </summary>
        public string Name { get; set; } = "";

        /// <summary>
        /// Brand name.
        /// </summary>
        public string BrandName { get; set; } = "Brand";

        /// <summary>
        /// Primary color.
        /// </summary>
        public string PrimaryColor { get; set; } = "#0099DD";

        /// <summary>
        /// Accent color.
        /// </summary>
        public string AccentColor { get; set; } = "#00CC88";

        /// <summary>
        /// Background color.
        /// </summary>
        public string BackgroundColor { get; set; } = "#FAFBFC";

        /// <summary>
        /// Text color.
        /// </summary>
        public string TextColor { get; set; } = "#1E293B";

        /// <summary>
        /// Header background color.
        /// </summary>
        public string HeaderBgColor { get; set; } = "#FFFFFF";

        /// <summary>
        /// Footer background color.
        /// </summary>
        public string FooterBgColor { get; set; } = "#0F172A";

        /// <summary>
        /// Whether this is a template.
        /// </summary>
        public bool IsTemplate { get; set; }

        /// <summary>
        /// Whether this theme is active.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Domain ID for custom themes.
        /// </summary>
        public string? DomainId { get; set; }

        /// <summary>
        /// Source template ID for clones.
        /// </summary>
        public string? SourceTemplateId { get; set; }
    }

    #endregion
}
