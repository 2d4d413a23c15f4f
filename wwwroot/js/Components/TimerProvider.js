// Ticks every timer element (data-kd-timer) once a second on the client:
// "elapsed" shows the time since data-start-ms; "countdown" the time left to data-end-ms, formatted
// by data-format (seconds: m:ss, minutes: "N min", totalseconds: a count of seconds).
let interval = null;

function clock(totalSeconds) {
    const sign = totalSeconds < 0 ? '-' : '';
    const s = Math.abs(totalSeconds);
    return sign + Math.floor(s / 60) + ':' + String(s % 60).padStart(2, '0');
}

function countdown(e, now) {
    let seconds = Math.floor((Number(e.dataset.endMs) - now) / 1000);
    if (seconds < 0 && e.dataset.negative !== '1') seconds = 0;

    switch (e.dataset.format) {
        case 'minutes':
            return Math.abs(seconds) < 60
                ? e.dataset.lessThanAMin
                : Math.trunc(seconds / 60) + ' ' + e.dataset.minLabel;
        case 'totalseconds':
            return String(seconds);
        default:
            return clock(seconds);
    }
}

export function refreshNow() {
    const now = Date.now();
    document.querySelectorAll('[data-kd-timer]').forEach(e => {
        e.textContent = e.dataset.kind === 'countdown'
            ? countdown(e, now)
            : clock(Math.max(0, Math.floor((now - Number(e.dataset.startMs)) / 1000)));
    });
}

export function start() {
    stop();
    interval = setInterval(refreshNow, 1000);
}

export function stop() {
    if (interval !== null) clearInterval(interval);
    interval = null;
}
