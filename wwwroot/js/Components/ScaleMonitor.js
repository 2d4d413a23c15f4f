// The screen's scale is applied as the root element's zoom.

// True when zoom changes the CSS pixel size that layouts measure.
export function getScaleAffectsPixels(scale) {
    return 'zoom' in document.documentElement.style;
}

export function setScale(scale) {
    document.documentElement.style.zoom = scale + '%';
}

export function clearScale() {
    document.documentElement.style.zoom = '';
}
