// Scrolling of the queue's horizontal container.

export function scrollIntoView(element, options) {
    element?.scrollIntoView(options);
}

// The data-id values of the cards at least partly in view, and whether either edge is reached.
export function getVisibleIds(containerId) {
    const container = document.getElementById(containerId);
    if (!container) return { visibleIds: [], isAtLeft: true, isAtRight: true };

    const box = container.getBoundingClientRect();
    const visibleIds = [...container.querySelectorAll('[data-id]')]
        .filter(e => {
            const r = e.getBoundingClientRect();
            return r.right > box.left && r.left < box.right;
        })
        .map(e => e.getAttribute('data-id'));

    return {
        visibleIds,
        isAtLeft: container.scrollLeft <= 0,
        isAtRight: container.scrollLeft + container.clientWidth >= container.scrollWidth - 1
    };
}

// Steps the container until the selector matches an element, or the end or maxSteps is reached.
export async function scrollUntilVisible(containerId, selector, options) {
    const container = document.getElementById(containerId);
    if (!container) return { found: false, reachedEnd: true, steps: 0, pos: 0, reason: 'no container' };

    const sign = options.direction === 'backward' ? -1 : 1;
    for (let steps = 0; steps < options.maxSteps; steps++) {
        if (container.querySelector(selector)) {
            return { found: true, reachedEnd: false, steps, pos: container.scrollLeft, reason: 'found' };
        }
        const before = container.scrollLeft;
        container.scrollLeft += sign * options.stepSize;
        if (container.scrollLeft === before) {
            return { found: false, reachedEnd: true, steps, pos: before, reason: 'end' };
        }
        await new Promise(resolve => setTimeout(resolve, options.delay));
    }
    return { found: false, reachedEnd: false, steps: options.maxSteps, pos: container.scrollLeft, reason: 'max steps' };
}
