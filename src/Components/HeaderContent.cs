using Microsoft.AspNetCore.Components;
using MelnoLia.Core.Services;

namespace MelnoLia.Core.Components;

/// <summary>
/// Header content component that injects content into the layout header.
/// Place this component at the top level of the page content to inject
/// header content into the layout's header area.
/// </summary>
public class HeaderContent : ComponentBase, IDisposable
{
    /// <summary>
    /// Shares the circuit-scoped LayoutService with the layout that renders the header.
    /// </summary>
    [Inject] private LayoutService LayoutService { get; set; } = default!;

    /// <summary>
    /// Content to display in the header
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    // The content this instance put into the layout, if any
    private RenderFragment? _content;

    /// <summary>
    /// Runs once; re-rendering with new ChildContent does not update the header.
    /// </summary>
    protected override void OnInitialized()
    {
        // Null ChildContent leaves the existing header untouched.
        if (ChildContent != null)
        {
            LayoutService.HeaderContent = _content = ChildContent;
        }
    }

    /// <summary>
    /// Clears the header only while it still holds this instance's content; content another page
    /// set after this one stays.
    /// </summary>
    public void Dispose()
    {
        // Only ObjectDisposedException is caught; any other failure from ClearHeader propagates.
        try
        {
            if (_content != null && LayoutService.HeaderContent == _content)
            {
                LayoutService.ClearHeader();
            }
        }
        catch (ObjectDisposedException)
        {
            // Expected when navigating away during disposal
        }
    }
}
