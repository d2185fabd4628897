// FilterLayoutComp 的侧边导航（BaseModuleComp 按类型名导入）。
// init(导航列表 id, 导航项类名, 滚动容器 id, 分组标题类名, .NET 引用, 回调名)：
//   点导航项 → 滚动容器滚到 data-target 指向的分组标题；
//   滚动时 → 当前顶部所在分组的标题 id 回报给回调（NavSelectedCallback），由 .NET 标出选中项。
const layouts = new Map();

// 以“标题已滚到容器顶部”的最后一个分组为当前分组；滚到底时取最后一个。
function currentLabelId(scroller, labelClass) {
    const labels = scroller.getElementsByClassName(labelClass);
    if (labels.length === 0) return null;
    if (scroller.scrollTop > 0 && scroller.scrollTop + scroller.clientHeight >= scroller.scrollHeight - 1) {
        return labels[labels.length - 1].id;
    }
    const top = scroller.getBoundingClientRect().top;
    let id = labels[0].id;
    for (const label of labels) {
        if (label.getBoundingClientRect().top - top > 1) break;
        id = label.id;
    }
    return id;
}

export function init(navId, itemClass, scrollId, labelClass, interop, callbackName) {
    dispose(navId);
    const nav = document.getElementById(navId);
    const scroller = document.getElementById(scrollId);
    if (!nav || !scroller) return;
    const s = { nav, scroller, current: null, frame: 0, ignoreUntil: 0 };

    const select = (id) => {
        if (!id || id === s.current) return;
        s.current = id;
        interop.invokeMethodAsync(callbackName, id).catch(() => { });
    };

    s.onClick = (e) => {
        const item = e.target.closest('.' + itemClass);
        if (!item || !nav.contains(item)) return;
        const target = document.getElementById(item.dataset.target);
        if (!target) return;
        // 代码滚动引起的 scroll 事件不再改选中项，以点中的为准
        s.ignoreUntil = Date.now() + 200;
        scroller.scrollTop += target.getBoundingClientRect().top - scroller.getBoundingClientRect().top;
        select(item.dataset.target);
    };

    s.onScroll = () => {
        if (s.frame) return;
        s.frame = requestAnimationFrame(() => {
            s.frame = 0;
            if (Date.now() < s.ignoreUntil) return;
            select(currentLabelId(scroller, labelClass));
        });
    };

    nav.addEventListener('click', s.onClick);
    scroller.addEventListener('scroll', s.onScroll, { passive: true });
    layouts.set(navId, s);

    // 打开时先标出第一个分组
    select(currentLabelId(scroller, labelClass));
}

export function dispose(navId, scrollId) {
    const s = layouts.get(navId);
    if (!s) return;
    layouts.delete(navId);
    s.nav.removeEventListener('click', s.onClick);
    s.scroller.removeEventListener('scroll', s.onScroll);
    if (s.frame) cancelAnimationFrame(s.frame);
}
