// MelnoLia layout script, served as _content/MelnoLia.Core/layout.js.
// melnoLiaLayout: the viewport interop that DeviceDetectionService calls.
// __smokeSetReady / __smokeSetRoutes: the hooks SmokeTestBoot calls; a smoke harness reads
// window.__smokeReady and window.__smokeRoutes.
window.melnoLiaLayout = (function () {
    var onResize = null;

    function dimensions() {
        return { width: window.innerWidth, height: window.innerHeight };
    }

    return {
        getViewportDimensions: dimensions,

        initializeViewportListener: function (dotNetRef) {
            if (onResize) {
                window.removeEventListener('resize', onResize);
            }
            onResize = function () {
                var size = dimensions();
                dotNetRef.invokeMethodAsync('OnViewportChanged', size.width, size.height);
            };
            window.addEventListener('resize', onResize);
        },

        disposeViewportListener: function () {
            if (onResize) {
                window.removeEventListener('resize', onResize);
                onResize = null;
            }
        }
    };
})();

window.__smokeSetReady = function () {
    window.__smokeReady = true;
};

window.__smokeSetRoutes = function (routes) {
    window.__smokeRoutes = routes;
};
