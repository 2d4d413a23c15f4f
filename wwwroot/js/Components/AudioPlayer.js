// Plays one sound file; a file that cannot be played is ignored.
export function playSound(url) {
    new Audio(url).play().catch(() => { });
}
