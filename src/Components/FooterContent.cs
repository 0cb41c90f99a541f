using Microsoft.AspNetCore.Components;
using MelnoLia.Core.Services;

namespace MelnoLia.Core.Components;

/// <summary>
/// Footer content component that injects content into the footer.
/// Place this component at the top level of the page content to inject
/// content into the layout's footer section.
/// </summary>
public class FooterContent : ComponentBase, IDisposable
{
    /// <summary>
    /// Every page resolves the same scoped LayoutService within a circuit, which is how content set
    /// here reaches the layout.
    /// </summary>
    [Inject] private LayoutService LayoutService { get; set; } = default!;

    /// <summary>
    /// Content to display in the footer
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    // The content this instance put into the layout, if any
    private RenderFragment? _content;

    /// <summary>
    /// ChildContent is read only at initialization; later parameter changes do not reach the
    /// footer.
    /// </summary>
    protected override void OnInitialized()
    {
        // A null ChildContent leaves whatever footer is already set in place.
        if (ChildContent != null)
        {
            LayoutService.FooterContent = _content = ChildContent;
        }
    }

    /// <summary>
    /// Clears the footer only while it still holds this instance's content; content another page
    /// may have set after this one is left in place.
    /// </summary>
    public void Dispose()
    {
        // Disposal can run after the scoped service is already torn down; only that case is
        // swallowed.
        try
        {
            if (_content != null && LayoutService.FooterContent == _content)
            {
                LayoutService.ClearFooter();
            }
        }
        catch (ObjectDisposedException)
        {
            // Expected when navigating away during disposal
        }
    }
}
