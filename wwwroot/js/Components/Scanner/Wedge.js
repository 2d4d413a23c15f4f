// A keyboard-wedge scanner types fast; keys closer than interKeyThresholdMs form one scan, which
// ends with the completeOn key or after idleCompleteMs without keys.
const instances = new Map();

export function start(id, dotNetRef, options) {
    stop(id);
    let buffer = '';
    let last = 0;
    let idle = null;

    const complete = () => {
        clearTimeout(idle);
        if (buffer.length >= options.minLength) {
            dotNetRef.invokeMethodAsync('OnBarcodeScanned', buffer);
        }
        buffer = '';
    };

    const onKey = e => {
        const now = Date.now();
        if (now - last > options.interKeyThresholdMs) buffer = '';
        last = now;

        if (options.completeOn.includes(e.key)) {
            complete();
            return;
        }
        if (e.key.length === 1) {
            buffer += e.key;
            clearTimeout(idle);
            if (options.idleCompleteMs > 0) idle = setTimeout(complete, options.idleCompleteMs);
        }
    };

    document.addEventListener('keydown', onKey, true);
    instances.set(id, onKey);
}

export function stop(id) {
    const onKey = instances.get(id);
    if (onKey) document.removeEventListener('keydown', onKey, true);
    instances.delete(id);
}
