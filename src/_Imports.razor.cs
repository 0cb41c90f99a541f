/*
 * Declares an empty class with an empty Execute method; the using directives only bring the
 * framework, Radzen and library namespaces into scope for this file.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using MelnoLia.Core;
using MelnoLia.Core.Layout;
using MelnoLia.Core.Layout.Configurations;
using MelnoLia.Core.Services;
using Radzen;
using Radzen.Blazor;

namespace MelnoLia.Core;

public class _Imports
{
    /// <summary>
    /// The body is empty, so calling Execute has no effect.
    /// </summary>
    protected void Execute()
    {
    }
}
