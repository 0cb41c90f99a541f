using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using MelnoLia.Core.Services;

namespace MelnoLia.Core.Layout;

/// <summary>
/// Main application layout component that serves as the primary container for the MelnoLia application.
/// Provides a flexible layout structure with customizable navigation, action button, and footer areas.
/// </summary>
/// <remarks>
/// <para>
/// MainLayout implements a standard web application layout pattern with four main sections:
/// </para>
/// <list type="bullet">
/// <item><description><strong>Header:</strong> Displays application title and includes responsive hamburger menu</description></item>
/// <item><description><strong>Navigation Sidebar:</strong> Collapsible left sidebar with customizable navigation content</description></item>
/// <item><description><strong>Main Content:</strong> Primary content area where page content is rendered</description></item>
/// <item><description><strong>Footer:</strong> Customizable footer area for branding, links, and additional information</description></item>
/// </list>
/// <para>
/// The layout uses Radzen Blazor components for enhanced UI functionality and is designed to be
/// responsive and adaptable. Header, side panel and footer content can also be replaced at runtime
/// through the <see cref="LayoutService"/>.
/// </para>
/// </remarks>
/// <example>
/// <para>Basic usage with default configuration:</para>
/// <code>
/// &lt;MainLayout /&gt;
/// </code>
/// <para>Resulting in:</para>
/// <list type="bullet">
/// <item><description>Standard MelnoLia navigation menu with Home link</description></item>
/// <item><description>Default application title "MelnoLia"</description></item>
/// <item><description>Standard footer with copyright information</description></item>
/// <item><description>No action buttons</description></item>
/// </list>
/// <para>Advanced usage with custom configuration in MainLayout.razor:</para>
/// <code>
/// &lt;MainLayout ApplicationTitle="TaskAPI"&gt;
///     &lt;DefaultNavigation&gt;
///         &lt;Customer /&gt;
///         &lt;ModuleNavigation /&gt;
///     &lt;/DefaultNavigation&gt;
///     
///     &lt;HeaderActions&gt;
///         &lt;RadzenButton Icon="account_circle" Click="@ShowUserProfile" /&gt;
///         &lt;RadzenButton Icon="settings" Click="@ShowSettings" /&gt;
///     &lt;/HeaderActions&gt;
///     
///     &lt;DefaultFooter&gt;
///         &lt;div class="company-branding"&gt;
///             &lt;RadzenText&gt;Powered by MyCompany © @DateTime.Now.Year&lt;/RadzenText&gt;
///         &lt;/div&gt;
///     &lt;/DefaultFooter&gt;
/// &lt;/MainLayout&gt;
/// </code>
/// </example>
/// <seealso cref="NavMenu"/>
/// <seealso cref="RadzenLayout"/>
/// <seealso cref="RadzenSidebar"/>
/// <seealso cref="RadzenHeader"/>
/// <seealso cref="RadzenFooter"/>
/// <seealso cref="RadzenBody"/>
public class MainLayout : LayoutComponentBase, IDisposable
{
    /// <summary>
    /// Gets or sets the application title displayed in the header.
    /// </summary>
    /// <value>
    /// The application title text displayed prominently in the header area.
    /// Defaults to "MelnoLia" for standard MelnoLia applications.
    /// </value>
    /// <remarks>
    /// This parameter allows customization of the application name displayed to users.
    /// For MelnoLia-based applications, this is typically set to the specific application name
    /// (e.g., "TaskAPI", "OrderManagement", etc.). The title appears in the header area alongside
    /// the responsive menu button.
    /// </remarks>
    /// <example>
    /// <code>
    /// &lt;MainLayout ApplicationTitle="Customer Portal" /&gt;
    /// </code>
    /// </example>
    [Parameter]
    public string ApplicationTitle { get; set; } = "MelnoLia";

    /// <summary>
    /// Default places NavMenu then markup; all frames share sequence 0, which limits diffing to
    /// full replacement of this fragment.
    /// </summary>
    [Parameter]
    public RenderFragment DefaultNavigation { get; set; } = (builder) =>
    {        
        builder.OpenComponent<NavMenu>(0);
        builder.CloseComponent();
        builder.AddMarkupContent(0, "<br>");        
        builder.AddMarkupContent(0, "<h1><i>default navigation</i></h1>");
    };

    [Parameter]
    public RenderFragment? ModuleMenuContent { get; set; }

    /// <summary>
    /// Gets or sets the action buttons content displayed alongside the header menu.
    /// </summary>
    [Parameter]
    public RenderFragment? HeaderActions { get; set; }

    [Parameter]
    public RenderFragment DefaultFooter { get; set; } = (builder) =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(0, "class", "rz-footer-content");
        
        builder.OpenComponent<RadzenText>(0);
        builder.AddComponentParameter(0, "TextStyle", TextStyle.Caption);
        builder.AddAttribute(0, "ChildContent", (RenderFragment)((content) => {
            // Year is read at each render, so it follows the server clock.
            content.AddContent(0, "\r\n                © " + DateTime.Now.Year + " CalroDor; Powered by MelnoLia.\r\n            ");
        }));
        builder.CloseComponent();
        
        builder.CloseElement();        
    };

    [Inject]
    private LayoutService LayoutService { get; set; }

    /// <summary>
    /// Assigned by the reference capture during the first render; null until then.
    /// </summary>
    private RadzenSidebar sidebar = default!;

    /// <summary>
    /// Renders the complete layout structure using RadzenLayout.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The layout consists of four main sections arranged in a standard responsive pattern:
    /// </para>
    /// <list type="number">
    /// <item><description><strong>Header:</strong> Application title, optional header actions, a menu toggle button for small screens and optional header content from the layout service</description></item>
    /// <item><description><strong>Sidebar:</strong> Responsive sidebar with a Home link, the default navigation, optional module menu content and optional side panel content from the layout service</description></item>
    /// <item><description><strong>Body:</strong> Main content area with routed component content</description></item>
    /// <item><description><strong>Footer:</strong> Footer content from the layout service, otherwise the default footer, otherwise a copyright line with the application title</description></item>
    /// </list>
    /// </remarks>
    /// <example>
    /// <para>The component renders a structure similar to:</para>
    /// <code>
    /// &lt;RadzenLayout&gt;
    ///     &lt;RadzenHeader&gt;
    ///         &lt;div class="rz-header-content"&gt;
    ///             &lt;RadzenText TextStyle="TextStyle.H6" TagName="TagName.H1"&gt;@ApplicationTitle&lt;/RadzenText&gt;
    ///             @HeaderActions
    ///             &lt;RadzenButton Icon="menu" /&gt;
    ///         &lt;/div&gt;
    ///         @LayoutService.HeaderContent
    ///     &lt;/RadzenHeader&gt;
    ///     
    ///     &lt;RadzenSidebar Responsive="true"&gt;
    ///         &lt;RadzenPanelMenu&gt;
    ///             &lt;RadzenPanelMenuItem Text="Home" Icon="home" Path="/" /&gt;
    ///         &lt;/RadzenPanelMenu&gt;
    ///         @DefaultNavigation
    ///         @ModuleMenuContent
    ///         @LayoutService.SidePanelContent
    ///     &lt;/RadzenSidebar&gt;
    ///     
    ///     &lt;RadzenBody&gt;
    ///         &lt;RadzenContentContainer Name="main"&gt;
    ///             @Body
    ///         &lt;/RadzenContentContainer&gt;
    ///     &lt;/RadzenBody&gt;
    ///     
    ///     &lt;RadzenFooter&gt;
    ///         @if (LayoutService.FooterContent != null)
    ///         {
    ///             @LayoutService.FooterContent
    ///         }
    ///         else if (DefaultFooter != null)
    ///         {
    ///             @DefaultFooter
    ///         }
    ///         else
    ///         {
    ///             &lt;div class="rz-footer-content"&gt;
    ///                 &lt;RadzenText TextStyle="TextStyle.Caption"&gt;
    ///                     © @DateTime.Now.Year @ApplicationTitle. All rights reserved.
    ///                 &lt;/RadzenText&gt;
    ///             &lt;/div&gt;
    ///         }
    ///     &lt;/RadzenFooter&gt;
    /// &lt;/RadzenLayout&gt;
    /// </code>
    /// </example>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenLayout>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)((layout) =>
        {
            // Header
            layout.OpenComponent<RadzenHeader>(2);
            layout.AddAttribute(3, "ChildContent", (RenderFragment)((section) =>
            {
                section.OpenElement(4, "div");
                section.AddAttribute(5, "class", "rz-header-content d-flex justify-content-between align-items-center");

                section.OpenElement(6, "div");
                section.AddAttribute(7, "class", "d-flex align-items-center");
                section.OpenComponent<RadzenText>(8);
                section.AddComponentParameter(9, "TextStyle", TextStyle.H6);
                section.AddComponentParameter(10, "TagName", TagName.H1);
                section.AddComponentParameter(11, "class", "mb-0");
                section.AddAttribute(12, "ChildContent", (RenderFragment)((content) =>
                {
                    content.AddContent(13, ApplicationTitle);
                }));
                section.CloseComponent();
                section.CloseElement();

                section.OpenElement(15, "div");
                section.AddAttribute(16, "class", "d-flex align-items-center gap-2");
                // Sequence numbers are fixed per source position so the renderer can diff
                // conditional content; inserted branches must keep unique, increasing numbers.
                if (HeaderActions != null)
                {
                    section.AddContent(17, HeaderActions);
                }
                section.OpenComponent<RadzenButton>(18);
                section.AddComponentParameter(19, "Icon", "menu");
                section.AddComponentParameter(20, "ButtonStyle", ButtonStyle.Light);
                section.AddComponentParameter(21, "Variant", Variant.Outlined);
                // Menu button is hidden from the md breakpoint up, where the responsive sidebar
                // stays visible.
                section.AddComponentParameter(22, "class", "d-md-none");
                section.AddComponentParameter(23, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleSidebar));
                section.CloseComponent();
                section.CloseElement();

                section.CloseElement();

                // Service header content is appended below the title row, inside the header.
                if (LayoutService.HeaderContent != null)
                {
                    section.AddContent(24, LayoutService.HeaderContent);
                }
            }));
            layout.CloseComponent();

            // Sidebar
            layout.OpenComponent<RadzenSidebar>(26);
            layout.AddComponentParameter(27, "Responsive", true);
            layout.AddAttribute(28, "ChildContent", (RenderFragment)((section) =>
            {
                section.OpenComponent<RadzenPanelMenu>(29);
                section.AddAttribute(30, "ChildContent", (RenderFragment)((content) =>
                {
                    content.OpenComponent<RadzenPanelMenuItem>(31);
                    content.AddComponentParameter(32, "Text", "Home");
                    content.AddComponentParameter(33, "Icon", "home");
                    content.AddComponentParameter(34, "Path", "/");
                    content.CloseComponent();
                }));
                section.CloseComponent();

                // A visible marker replaces the menu when a consumer passes null.
                if (DefaultNavigation != null)
                {
                    section.AddContent(35, DefaultNavigation);
                }
                else
                {
                    section.AddMarkupContent(36, "<p><i>DEFAULTNAVIGATION IS NULL</i></p>");
                }

                if (ModuleMenuContent != null)
                {
                    section.AddContent(37, ModuleMenuContent);
                }

                if (LayoutService.SidePanelContent != null)
                {
                    section.AddContent(38, LayoutService.SidePanelContent);
                }
            }));
            // Captures the sidebar instance so the header button can toggle it.
            layout.AddComponentReferenceCapture(39, (value) =>
            {
                sidebar = (RadzenSidebar)value;
            });
            layout.CloseComponent();

            // Body
            layout.OpenComponent<RadzenBody>(41);
            layout.AddAttribute(42, "ChildContent", (RenderFragment)((section) =>
            {
                section.OpenComponent<RadzenContentContainer>(43);
                section.AddComponentParameter(44, "Name", "main");
                section.AddAttribute(45, "ChildContent", (RenderFragment)((content) =>
                {
                    content.AddContent(46, Body);
                }));
                section.CloseComponent();
            }));
            layout.CloseComponent();

            // Footer
            layout.OpenComponent<RadzenFooter>(48);
            layout.AddAttribute(49, "ChildContent", (RenderFragment)((section) =>
            {
                if (LayoutService.FooterContent != null)
                {
                    section.AddContent(50, LayoutService.FooterContent);
                }
                else if (DefaultFooter != null)
                {
                    section.AddContent(51, DefaultFooter);
                }
                else
                {
                    section.OpenElement(52, "div");
                    section.AddAttribute(53, "class", "rz-footer-content");
                    section.OpenComponent<RadzenText>(54);
                    section.AddComponentParameter(55, "TextStyle", TextStyle.Caption);
                    section.AddAttribute(56, "ChildContent", (RenderFragment)((content) =>
                    {
                        content.AddContent(57, "\r\n                    © " + DateTime.Now.Year + " " + ApplicationTitle + ". All rights reserved.\r\n                ");
                    }));
                    section.CloseComponent();
                    section.CloseElement();
                }
            }));
            layout.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Method group is wrapped in a new delegate each time; removal in Dispose still matches
        // because delegate equality compares target and method. Without these subscriptions,
        // service changes would not re-render the frame.
        LayoutService.OnHeaderChanged += StateHasChanged;
        LayoutService.OnSidePanelChanged += StateHasChanged;
        LayoutService.OnFooterChanged += StateHasChanged;
    }

    private void ToggleSidebar()
    {
        // Depends on the first render having assigned the sidebar reference.
        sidebar.Toggle();
    }

    /// <summary>
    /// Unsubscribing removes this layout's handlers, so the service stops calling it.
    /// </summary>
    public void Dispose()
    {
        LayoutService.OnHeaderChanged -= StateHasChanged;
        LayoutService.OnSidePanelChanged -= StateHasChanged;
        LayoutService.OnFooterChanged -= StateHasChanged;
    }
}
