using Microsoft.AspNetCore.Components;
using MelnoLia.Core.Services;

namespace MelnoLia.Core.Components;

/// <summary>
/// Side panel content component that injects content into the layout side panel.
/// Place this component at the top level of the page content to inject
/// content into the layout's side panel area.
/// </summary>
public class SidePanelContent : ComponentBase, IDisposable
{
    /// <summary>
    /// Shares the circuit-scoped LayoutService with the layout that renders the side panel.
    /// </summary>
    [Inject] private LayoutService LayoutService { get; set; } = default!;

    /// <summary>
    /// Content to display in the side panel
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    // The content this instance put into the layout, if any
    private RenderFragment? _content;

    /// <summary>
    /// Runs once; ChildContent supplied later is not pushed to the side panel.
    /// </summary>
    protected override void OnInitialized()
    {
        // Null ChildContent leaves the current side panel content as is.
        if (ChildContent != null)
        {
            LayoutService.SidePanelContent = _content = ChildContent;
        }
    }

    /// <summary>
    /// Clears the side panel only while it still holds this instance's content, not content another
    /// page set after this one.
    /// </summary>
    public void Dispose()
    {
        // Catches only ObjectDisposedException, the case where the scoped service is gone first.
        try
        {
            if (_content != null && LayoutService.SidePanelContent == _content)
            {
                LayoutService.ClearSidePanel();
            }
        }
        catch (ObjectDisposedException)
        {
            // Expected when navigating away during disposal
        }
    }
}
