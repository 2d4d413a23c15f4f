// Gives the middle container the height between the top and bottom containers.
export function adjustPortraitLayout(scale) {
    const top = document.getElementById('top-container');
    const middle = document.getElementById('middle-container');
    const bottom = document.getElementById('bottom-container');
    if (!middle) return;

    const used = (top ? top.offsetHeight : 0) + (bottom ? bottom.offsetHeight : 0);
    middle.style.height = Math.floor(window.innerHeight - used) + 'px';
}
