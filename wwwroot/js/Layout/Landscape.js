// Gives the bottom container the height left below the top container, and returns it.
export function adjustLandscapeLayout(spacingMultiplier) {
    const top = document.getElementById('top-container');
    const bottom = document.getElementById('bottom-container');
    if (!bottom) return 0;

    const height = Math.floor(window.innerHeight - (top ? top.offsetHeight : 0) - 8 * spacingMultiplier);
    bottom.style.height = height + 'px';
    return height;
}
