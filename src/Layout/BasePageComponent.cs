using Microsoft.AspNetCore.Components;
using MelnoLia.Core.Services;

namespace MelnoLia.Core.Layout;

/// <summary>
/// Base class for page components that provides access to layout customization services
/// </summary>
public abstract class BasePageComponent : ComponentBase
{
    /// <summary>
    /// Same scoped LayoutService instance MainLayout subscribes to, so content set here appears in
    /// the shared frame.
    /// </summary>
    [Inject] protected LayoutService LayoutService { get; set; } = default!;

    /// <summary>
    /// Runs the derived class's layout setup when the component initializes
    /// </summary>
	protected override void OnInitialized()
	{
		// SetupLayout runs on first initialization only, not on later parameter changes.
		base.OnInitialized();
		
		// Call the derived class's SetupLayout method
		SetupLayout();
	}
    
    /// <summary>
    /// Abstract method that derived classes must implement to set their layout sections
    /// </summary>
    protected abstract void SetupLayout();

    /// <summary>
    /// Helper method to update the header section with a RenderFragment
    /// </summary>
    /// <param name="content">The RenderFragment to display in the header section</param>
    protected void UpdateHeader(RenderFragment content)
    {
        // The setter already notifies the layout; StateHasChanged re-renders this page as well.
        // Throws ObjectDisposedException if the service was disposed.
        LayoutService.HeaderContent = content;
        StateHasChanged();
    }

    /// <summary>
    /// Helper method to update the side panel with a RenderFragment
    /// </summary>
    /// <param name="content">The RenderFragment to display in the side panel</param>
    protected void UpdateSidePanel(RenderFragment content)
    {
        LayoutService.SidePanelContent = content;
        StateHasChanged();
    }

    /// <summary>
    /// Helper method to update the footer section with a RenderFragment
    /// </summary>
    /// <param name="content">The RenderFragment to display in the footer section</param>
    protected void UpdateFooter(RenderFragment content)
    {
        LayoutService.FooterContent = content;
        StateHasChanged();
    }

    /// <summary>
    /// Helper method to clear the header section
    /// </summary>
    protected void ClearHeader()
    {
        // Clearing does not call StateHasChanged on the page; only subscribers to the service are
        // notified.
        LayoutService.ClearHeader();
    }

    /// <summary>
    /// Helper method to clear the side panel
    /// </summary>
    protected void ClearSidePanel()
    {
        LayoutService.ClearSidePanel();
    }

    /// <summary>
    /// Helper method to clear the footer section
    /// </summary>
    protected void ClearFooter()
    {
        LayoutService.ClearFooter();
    }

    /// <summary>
    /// Helper method to clear all sections
    /// </summary>
    protected void ClearAllSections()
    {
        LayoutService.ClearAll();
    }
}
