/*
 * Renders one clickable card that previews a theme's colors and raises parent callbacks that carry
 * the card's Id. The parent supplies the colors, name and flags as parameters. BuildRenderTree
 * draws a small header strip, three color swatches and a footer strip, then a name row with badges
 * and a row of action buttons. Clicking anywhere on the card raises OnSelected, while the action
 * buttons raise OnCloneRequested, OnEditRequested or OnDeleteRequested without also selecting the
 * card. IsTemplate, SourceTemplateId and IsActive decide on every render which buttons and badges
 * appear.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace MelnoLia.Core.Components;

/// <summary>
/// Card that previews a single theme and offers clone, edit and delete actions.
/// </summary>
public class ThemeCard : ComponentBase
{
    #region Parameters

    /// <summary>
    /// Theme ID.
    /// </summary>
    [Parameter]
    public string Id { get; set; } = "";

    /// <summary>
    /// Theme name.
    /// </summary>
    [Parameter]
    public string Name { get; set; } = "";

    /// <summary>
    /// Brand name preview.
    /// </summary>
    [Parameter]
    public string BrandName { get; set; } = "Brand";

    /// <summary>
    /// Primary color.
    /// </summary>
    [Parameter]
    public string PrimaryColor { get; set; } = "#0099DD";

    /// <summary>
    /// Accent color.
    /// </summary>
    [Parameter]
    public string AccentColor { get; set; } = "#00CC88";

    /// <summary>
    /// Background color.
    /// </summary>
    [Parameter]
    public string BackgroundColor { get; set; } = "#FAFBFC";

    /// <summary>
    /// Text color.
    /// </summary>
    [Parameter]
    public string TextColor { get; set; } = "#1E293B";

    /// <summary>
    /// Header background color.
    /// </summary>
    [Parameter]
    public string HeaderBgColor { get; set; } = "#FFFFFF";

    /// <summary>
    /// Footer background color.
    /// </summary>
    [Parameter]
    public string FooterBgColor { get; set; } = "#0F172A";

    /// <summary>
    /// Whether this is a template.
    /// </summary>
    [Parameter]
    public bool IsTemplate { get; set; }

    /// <summary>
    /// Whether this theme is selected.
    /// </summary>
    [Parameter]
    public bool IsSelected { get; set; }

    /// <summary>
    /// Whether this theme is currently active.
    /// </summary>
    [Parameter]
    public bool IsActive { get; set; }

    /// <summary>
    /// Source template ID for clones.
    /// </summary>
    [Parameter]
    public string? SourceTemplateId { get; set; }

    /// <summary>
    /// Event callback when theme is clicked.
    /// </summary>
    [Parameter]
    public EventCallback<string> OnSelected { get; set; }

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

    #endregion

    #region Rendering

    /// <summary>
    /// Sequence numbers are fixed literals tied to each source position, and Blazor's diff uses
    /// them to match frames between renders. Each branch below has its own numbers, so a new frame
    /// needs a number not already used in this method.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Builds the class list, so IsSelected true and IsTemplate false give "theme-card selected
        // custom". When the card is not selected, the empty middle slot leaves a double space,
        // which a class list tolerates.
        builder.AddAttribute(1, "class", $"theme-card {(IsSelected ? "selected" : "")} {(IsTemplate ? "template" : "custom")}");
        // Creating the callback with this as receiver makes Blazor re-render this card after
        // HandleClick finishes. Clicks bubble up here from anywhere inside the card except the
        // action buttons.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleClick));

        // Preview
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "theme-preview");
        // Color parameters go into the inline styles exactly as given, so any CSS color syntax
        // reaches the browser unchanged. An empty string yields an invalid declaration, which the
        // browser ignores.
        builder.AddAttribute(5, "style", $"background-color: {BackgroundColor};");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "theme-header-preview");
        builder.AddAttribute(8, "style", $"background-color: {HeaderBgColor};");
        builder.OpenElement(9, "span");
        builder.AddAttribute(10, "class", "theme-brand");
        builder.AddAttribute(11, "style", $"color: {PrimaryColor};");
        // AddContent emits text, so BrandName and Name are encoded rather than parsed as markup.
        // The fixed badge and icon strings, by contrast, are inserted as raw markup with
        // AddMarkupContent.
        builder.AddContent(12, BrandName);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "theme-content-preview");
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "color-swatches");

        // The three swatches appear in fixed order: primary, accent, text. BackgroundColor,
        // HeaderBgColor and FooterBgColor show through the surrounding preview areas instead.
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "swatch primary");
        builder.AddAttribute(19, "style", $"background-color: {PrimaryColor};");
        builder.AddAttribute(20, "title", "Primary");
        builder.CloseElement();

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "swatch accent");
        builder.AddAttribute(23, "style", $"background-color: {AccentColor};");
        builder.AddAttribute(24, "title", "Accent");
        builder.CloseElement();

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "swatch text");
        builder.AddAttribute(27, "style", $"background-color: {TextColor};");
        builder.AddAttribute(28, "title", "Text");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "theme-footer-preview");
        builder.AddAttribute(31, "style", $"background-color: {FooterBgColor};");
        // The footer strip has no content, so only its background color is visible.
        builder.CloseElement();

        // Closes theme-preview. Every OpenElement must be paired with one CloseElement, or the
        // following frames nest under the wrong parent.
        builder.CloseElement();

        // Info
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "theme-info");
        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "theme-name");
        builder.AddContent(36, Name);
        builder.CloseElement();
        // A template gets the "Template" badge. A non-template gets "Custom" only when
        // SourceTemplateId is non-empty, so a theme without a source template shows no type badge.
        // The Active badge is independent and can follow either one.
        if (IsTemplate)
        {
            builder.AddMarkupContent(37, "<span class=\"theme-badge template-badge\">Template</span>");
        }
        else if (!string.IsNullOrEmpty(SourceTemplateId))
        {
            builder.AddMarkupContent(38, "<span class=\"theme-badge custom-badge\">Custom</span>");
        }
        if (IsActive)
        {
            builder.AddMarkupContent(39, "<span class=\"theme-badge active-badge\">Active</span>");
        }
        builder.CloseElement();

        // Actions
        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "theme-actions");
        // Templates offer only Clone, and every other theme offers Edit and Delete. A new action
        // must go in the right branch and use new sequence numbers.
        if (IsTemplate)
        {
            builder.OpenElement(42, "button");
            builder.AddAttribute(43, "class", "btn-action btn-clone");
            builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleClone));
            // Stopping propagation keeps this button's click from reaching the card's onclick, so
            // pressing it does not also raise OnSelected. The Edit and Delete buttons do the same.
            builder.AddEventStopPropagationAttribute(45, "onclick", true);
            builder.AddAttribute(46, "title", "Clone this template");
            builder.AddMarkupContent(47,
                "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\">" +
                "<rect x=\"9\" y=\"9\" width=\"13\" height=\"13\" rx=\"2\" ry=\"2\"></rect>" +
                "<path d=\"M5 15H4a2 2 0 0 1-2-2V4a2 2 0 0 1 2-2h9a2 2 0 0 1 2 2v1\"></path></svg>" +
                " Clone");
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(48, "button");
            builder.AddAttribute(49, "class", "btn-action btn-edit");
            builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleEdit));
            builder.AddEventStopPropagationAttribute(51, "onclick", true);
            builder.AddAttribute(52, "title", "Edit theme");
            builder.AddMarkupContent(53,
                "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\">" +
                "<path d=\"M11 4H4a2 2 0 0 0-2 2v14a2 2 0 0 0 2 2h14a2 2 0 0 0 2-2v-7\"></path>" +
                "<path d=\"M18.5 2.5a2.121 2.121 0 0 1 3 3L12 15l-4 1 1-4 9.5-9.5z\"></path></svg>" +
                " Edit");
            builder.CloseElement();

            builder.OpenElement(54, "button");
            builder.AddAttribute(55, "class", "btn-action btn-delete");
            builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleDelete));
            builder.AddEventStopPropagationAttribute(57, "onclick", true);
            builder.AddAttribute(58, "title", "Delete theme");
            // The delete button holds only an icon, so its title attribute is its only text label.
            builder.AddMarkupContent(59,
                "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"2\">" +
                "<polyline points=\"3 6 5 6 21 6\"></polyline>" +
                "<path d=\"M19 6v14a2 2 0 0 1-2 2H7a2 2 0 0 1-2-2V6m3 0V4a2 2 0 0 1 2-2h4a2 2 0 0 1 2 2v2\"></path></svg>");
            builder.CloseElement();
        }
        builder.CloseElement();

        // Closes the outer theme-card div opened at the start.
        builder.CloseElement();
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Each handler forwards only the card's Id, and the parent decides what to do with it. If the
    /// parent bound no callback, InvokeAsync completes without doing anything.
    /// </summary>
    private async Task HandleClick()
    {
        await OnSelected.InvokeAsync(Id);
    }

    private async Task HandleClone()
    {
        await OnCloneRequested.InvokeAsync(Id);
    }

    private async Task HandleEdit()
    {
        await OnEditRequested.InvokeAsync(Id);
    }

    private async Task HandleDelete()
    {
        await OnDeleteRequested.InvokeAsync(Id);
    }

    #endregion
}
