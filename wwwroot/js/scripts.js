// Global functions that components call through JS interop by name.

// Keeps a scroll container pinned to its bottom while its content grows, unless scrolled up.
function observeElement(id) {
    const container = document.getElementById(id);
    if (!container) return;

    let atBottom = true;
    let fromBottom = 0;
    const remember = () => {
        atBottom = container.scrollHeight - container.clientHeight <= container.scrollTop + 1;
        fromBottom = container.scrollHeight - container.scrollTop;
    };
    remember();
    new MutationObserver(() => {
        container.scrollTop = atBottom
            ? container.scrollHeight - container.clientHeight
            : container.scrollHeight - fromBottom;
    }).observe(container, { childList: true, subtree: true });
    container.addEventListener('scroll', remember);
}

// Fits the first table container to the height of its grandparent, less 70px.
function setTableHeight() {
    const tableContainer = document.querySelector('.mud-table-container');
    if (!tableContainer) return;
    const root = tableContainer.parentElement.parentElement;
    const height = (root.clientHeight - 70) + 'px';
    tableContainer.style.height = height;
    tableContainer.parentElement.style.height = height;
}
