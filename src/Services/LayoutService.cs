using Microsoft.AspNetCore.Components;

namespace MelnoLia.Core.Services
{
    /// <summary>
    /// Scoped holder for replaceable header, side panel and footer content; each setter notifies
    /// subscribers so the layout re-renders.
    /// </summary>
    public class LayoutService : IDisposable
    {
        // Backing fields
        private RenderFragment? _headerContent;
        private RenderFragment? _sidePanelContent;
        private RenderFragment? _footerContent;

        private bool _disposed = false;

        // Subscribed handlers; each stays until it is removed (the layouts remove theirs in
        // Dispose), or until this service is disposed
        private readonly List<Action> _headerChangedHandlers = new();
        private readonly List<Action> _sidePanelChangedHandlers = new();
        private readonly List<Action> _footerChangedHandlers = new();

        public event Action? OnHeaderChanged
        {
            add
            {
                if (value != null)
                {
                    // A strong reference is kept: the delegate that `+= StateHasChanged` creates is
                    // referenced nowhere else, so a weak one would be collected while subscribed.
                    _headerChangedHandlers.Add(value);
                }
            }
            remove
            {
                if (value != null)
                {
                    // Delegate Equals compares target and method, so a bound method group such as
                    // StateHasChanged matches the one added earlier.
                    _headerChangedHandlers.RemoveAll(handler => handler.Equals(value));
                }
            }
        }

        public event Action? OnSidePanelChanged
        {
            add
            {
                if (value != null)
                {
                    _sidePanelChangedHandlers.Add(value);
                }
            }
            remove
            {
                if (value != null)
                {
                    _sidePanelChangedHandlers.RemoveAll(handler => handler.Equals(value));
                }
            }
        }

        public event Action? OnFooterChanged
        {
            add
            {
                if (value != null)
                {
                    _footerChangedHandlers.Add(value);
                }
            }
            remove
            {
                if (value != null)
                {
                    _footerChangedHandlers.RemoveAll(handler => handler.Equals(value));
                }
            }
        }

        // Properties with disposed state check
        public RenderFragment? HeaderContent
        {
            get => _headerContent;
            set
            {
                // After disposal, setting content throws instead of notifying cleared handler
                // lists; reading still returns null.
                if (_disposed)
                    throw new ObjectDisposedException(nameof(LayoutService));

                _headerContent = value;
                // Handlers run synchronously on the caller's thread; an exception from one stops
                // the rest and propagates to the setter.
                InvokeHandlers(_headerChangedHandlers);
            }
        }

        public RenderFragment? SidePanelContent
        {
            get => _sidePanelContent;
            set
            {
                if (_disposed)
                    throw new ObjectDisposedException(nameof(LayoutService));

                _sidePanelContent = value;
                InvokeHandlers(_sidePanelChangedHandlers);
            }
        }

        public RenderFragment? FooterContent
        {
            get => _footerContent;
            set
            {
                if (_disposed)
                    throw new ObjectDisposedException(nameof(LayoutService));

                _footerContent = value;
                InvokeHandlers(_footerChangedHandlers);
            }
        }

        /// <summary>
        /// Goes through the setter, so clearing also notifies subscribers and throws once disposed.
        /// </summary>
        public void ClearHeader() => HeaderContent = null;
        public void ClearSidePanel() => SidePanelContent = null;
        public void ClearFooter() => FooterContent = null;

        /// <summary>
        /// Fires three separate notifications, one per section, in header, side panel, footer
        /// order.
        /// </summary>
        public void ClearAll()
        {
            ClearHeader();
            ClearSidePanel();
            ClearFooter();
        }

        /// <summary>
        /// The snapshot copy lets a handler subscribe or unsubscribe during the loop without
        /// invalidating enumeration.
        /// </summary>
        private void InvokeHandlers(List<Action> handlers)
        {
            foreach (var handler in handlers.ToList())
            {
                handler.Invoke();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeated Dispose calls no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Clear event handlers
                    _headerChangedHandlers.Clear();
                    _sidePanelChangedHandlers.Clear();
                    _footerChangedHandlers.Clear();

                    // Clear render fragments
                    _headerContent = null;
                    _sidePanelContent = null;
                    _footerContent = null;
                }

                _disposed = true;
            }
        }
    }
}
