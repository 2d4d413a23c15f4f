// Reports the window's size to .NET after it has stopped changing for debounceMs.
let handler = null;

export function start(dotNetRef, debounceMs) {
    stop();
    let timer = null;
    const report = () => {
        const vv = window.visualViewport;
        dotNetRef.invokeMethodAsync('WindowChanged', window.innerHeight, window.innerWidth,
            vv ? Math.round(vv.height) : null, vv ? Math.round(vv.width) : null);
    };
    handler = () => {
        clearTimeout(timer);
        timer = setTimeout(report, debounceMs);
    };
    window.addEventListener('resize', handler);
    report();
}

export function stop() {
    if (handler) window.removeEventListener('resize', handler);
    handler = null;
}
