using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components.Web;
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
        
        builder.OpenComponent<Radzen.Blazor.RadzenText>(0);
        builder.AddComponentParameter(0, "TextStyle", Radzen.Blazor.TextStyle.Caption);
        builder.AddAttribute(0, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((builder2) => {
            // Year is read at each render, so it follows the server clock.
            builder2.AddContent(0, "\r\n                © " + (System.DateTime.Now.Year) + " CalroDor; Powered by MelnoLia.\r\n            ");
        }));
        builder.CloseComponent();
        
        builder.CloseElement();        
    };

    [Inject]
    private LayoutService LayoutService { get; set; }

    /// <summary>
    /// Assigned by the reference capture during the first render; null until then.
    /// </summary>
    private Radzen.Blazor.RadzenSidebar sidebar = default!;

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
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Radzen.Blazor.RadzenLayout>(0);
        __builder.AddAttribute(1, "ChildContent", (RenderFragment)((__builder2) =>
        {
            // Header
            __builder2.OpenComponent<Radzen.Blazor.RadzenHeader>(2);
            __builder2.AddAttribute(3, "ChildContent", (RenderFragment)((__builder3) =>
            {
                __builder3.OpenElement(4, "div");
                __builder3.AddAttribute(5, "class", "rz-header-content d-flex justify-content-between align-items-center");

                __builder3.OpenElement(6, "div");
                __builder3.AddAttribute(7, "class", "d-flex align-items-center");
                __builder3.OpenComponent<Radzen.Blazor.RadzenText>(8);
                __builder3.AddComponentParameter(9, "TextStyle", Radzen.Blazor.TextStyle.H6);
                __builder3.AddComponentParameter(10, "TagName", Radzen.Blazor.TagName.H1);
                __builder3.AddComponentParameter(11, "class", "mb-0");
                __builder3.AddAttribute(12, "ChildContent", (RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(13, ApplicationTitle);
                }));
                __builder3.CloseComponent();
                __builder3.CloseElement();

                __builder3.OpenElement(15, "div");
                __builder3.AddAttribute(16, "class", "d-flex align-items-center gap-2");
                // Sequence numbers are fixed per source position so the renderer can diff
                // conditional content; inserted branches must keep unique, increasing numbers.
                if (HeaderActions != null)
                {
                    __builder3.AddContent(17, HeaderActions);
                }
                __builder3.OpenComponent<Radzen.Blazor.RadzenButton>(18);
                __builder3.AddComponentParameter(19, "Icon", "menu");
                __builder3.AddComponentParameter(20, "ButtonStyle", Radzen.ButtonStyle.Light);
                __builder3.AddComponentParameter(21, "Variant", Radzen.Variant.Outlined);
                // Menu button is hidden from the md breakpoint up, where the responsive sidebar
                // stays visible.
                __builder3.AddComponentParameter(22, "class", "d-md-none");
                __builder3.AddComponentParameter(23, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleSidebar));
                __builder3.CloseComponent();
                __builder3.CloseElement();

                __builder3.CloseElement();

                // Service header content is appended below the title row, inside the header.
                if (LayoutService.HeaderContent != null)
                {
                    __builder3.AddContent(24, LayoutService.HeaderContent);
                }
            }));
            __builder2.CloseComponent();

            // Sidebar
            __builder2.OpenComponent<Radzen.Blazor.RadzenSidebar>(26);
            __builder2.AddComponentParameter(27, "Responsive", true);
            __builder2.AddAttribute(28, "ChildContent", (RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<Radzen.Blazor.RadzenPanelMenu>(29);
                __builder3.AddAttribute(30, "ChildContent", (RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<Radzen.Blazor.RadzenPanelMenuItem>(31);
                    __builder4.AddComponentParameter(32, "Text", "Home");
                    __builder4.AddComponentParameter(33, "Icon", "home");
                    __builder4.AddComponentParameter(34, "Path", "/");
                    __builder4.CloseComponent();
                }));
                __builder3.CloseComponent();

                // A visible marker replaces the menu when a consumer passes null.
                if (DefaultNavigation != null)
                {
                    __builder3.AddContent(35, DefaultNavigation);
                }
                else
                {
                    __builder3.AddMarkupContent(36, "<p><i>DEFAULTNAVIGATION IS NULL</i></p>");
                }

                if (ModuleMenuContent != null)
                {
                    __builder3.AddContent(37, ModuleMenuContent);
                }

                if (LayoutService.SidePanelContent != null)
                {
                    __builder3.AddContent(38, LayoutService.SidePanelContent);
                }
            }));
            // Captures the sidebar instance so the header button can toggle it.
            __builder2.AddComponentReferenceCapture(39, (value) =>
            {
                sidebar = (Radzen.Blazor.RadzenSidebar)value;
            });
            __builder2.CloseComponent();

            // Body
            __builder2.OpenComponent<Radzen.Blazor.RadzenBody>(41);
            __builder2.AddAttribute(42, "ChildContent", (RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<Radzen.Blazor.RadzenContentContainer>(43);
                __builder3.AddComponentParameter(44, "Name", "main");
                __builder3.AddAttribute(45, "ChildContent", (RenderFragment)((__builder4) =>
                {
                    __builder4.AddContent(46, Body);
                }));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();

            // Footer
            __builder2.OpenComponent<Radzen.Blazor.RadzenFooter>(48);
            __builder2.AddAttribute(49, "ChildContent", (RenderFragment)((__builder3) =>
            {
                if (LayoutService.FooterContent != null)
                {
                    __builder3.AddContent(50, LayoutService.FooterContent);
                }
                else if (DefaultFooter != null)
                {
                    __builder3.AddContent(51, DefaultFooter);
                }
                else
                {
                    __builder3.OpenElement(52, "div");
                    __builder3.AddAttribute(53, "class", "rz-footer-content");
                    __builder3.OpenComponent<Radzen.Blazor.RadzenText>(54);
                    __builder3.AddComponentParameter(55, "TextStyle", Radzen.Blazor.TextStyle.Caption);
                    __builder3.AddAttribute(56, "ChildContent", (RenderFragment)((__builder4) =>
                    {
                        __builder4.AddContent(57, "\r\n                    © " + (System.DateTime.Now.Year) + " " + ApplicationTitle + ". All rights reserved.\r\n                ");
                    }));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                }
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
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
