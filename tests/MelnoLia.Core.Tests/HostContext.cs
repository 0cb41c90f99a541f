using MelnoLia.Core.Extensions;

namespace MelnoLia.Core.Tests;

/// <summary>
/// A bunit context whose services come from AddMelnoLia, as a host registers them; the browser's
/// interop calls are answered loosely unless a test sets them up. Disposed asynchronously, as a
/// circuit's services are.
/// </summary>
public abstract class HostContext : BunitContext, IAsyncLifetime
{
    protected HostContext()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddMelnoLia();
    }

    Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

    Task IAsyncLifetime.DisposeAsync() => DisposeAsync().AsTask();
}
