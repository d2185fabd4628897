// PagingComp 的分页滚动（BaseModuleComp 按类型名导入）。
// .bs-wrapper（id = 组件 Id）是原生滚动容器：
//   到顶后继续下拉（触摸下拉、或滚轮继续上滚）→ 调 .NET 的 pullingDownName（刷新第一页），显示 .bs-pulldown 的三种状态；
//   滚到底部附近、或在底部继续上拉/下滚 → 调 pullingUpName（下一页），期间显示 .bs-pullup__loading；
//   传了 scrollName 时，滚动位置 {x, y}（scrollLeft、scrollTop）节流后回报给它。
const instances = new Map();

const PULL_DISTANCE = 60;     // 触摸拉动超过此距离（px）算一次
const WHEEL_DISTANCE = 150;   // 在边缘继续滚轮累计超过此值算一次
const BOTTOM_OFFSET = 40;     // 离底部不到此距离（px）算到底
const SCROLL_INTERVAL = 100;  // 滚动位置回报的最短间隔（ms）

function show(container, state) {
    if (!container) return;
    for (const child of container.children) {
        child.style.display = child.className.endsWith('__' + state) ? 'block' : 'none';
    }
}

function isAtTop(wrapper) {
    return wrapper.scrollTop <= 0;
}

function isAtBottom(wrapper) {
    return wrapper.scrollTop + wrapper.clientHeight >= wrapper.scrollHeight - BOTTOM_OFFSET;
}

function call(s, name, onStart, onDone) {
    if (s.busy || !name) return;
    s.busy = true;
    onStart();
    Promise.resolve()
        .then(() => s.interop.invokeMethodAsync(name))
        .catch(() => { })
        .then(() => {
            s.busy = false;
            onDone();
        });
}

function pullDown(s) {
    call(s, s.pullingDownName, () => {
        s.pulldown.style.display = 'block';
        show(s.pulldown, 'loading');
    }, () => {
        show(s.pulldown, 'success');
        setTimeout(() => { if (!s.busy) s.pulldown.style.display = 'none'; }, 600);
    });
}

function pullUp(s) {
    call(s, s.pullingUpName, () => show(s.pullup, 'loading'), () => show(s.pullup, 'before'));
}

function reportScroll(s) {
    if (!s.scrollName || s.scrollTimer) return;
    s.scrollTimer = setTimeout(() => {
        s.scrollTimer = 0;
        s.interop.invokeMethodAsync(s.scrollName, { x: s.wrapper.scrollLeft, y: s.wrapper.scrollTop }).catch(() => { });
    }, SCROLL_INTERVAL);
}

function attach(id, interop, pullingDownName, pullingUpName, scrollName) {
    const wrapper = document.getElementById(id);
    if (!wrapper) return null;
    const s = {
        wrapper, interop, pullingDownName, pullingUpName, scrollName,
        pulldown: wrapper.querySelector('.bs-pulldown'),
        pullup: wrapper.querySelector('.bs-pullup'),
        busy: false, lastTop: 0, bottomFired: false, wheel: 0, wheelTimer: 0, scrollTimer: 0, touch: null
    };

    s.onScroll = () => {
        const top = wrapper.scrollTop;
        if (isAtBottom(wrapper)) {
            if (top > s.lastTop && !s.bottomFired) {
                s.bottomFired = true;
                pullUp(s);
            }
        } else {
            s.bottomFired = false;
        }
        s.lastTop = top;
        reportScroll(s);
    };

    s.onWheel = (e) => {
        if (e.deltaY < 0 && isAtTop(wrapper)) {
            s.wheel = Math.min(s.wheel, 0) + e.deltaY;
            if (s.wheel <= -WHEEL_DISTANCE) {
                s.wheel = 0;
                pullDown(s);
            }
        } else if (e.deltaY > 0 && isAtBottom(wrapper)) {
            s.wheel = Math.max(s.wheel, 0) + e.deltaY;
            if (s.wheel >= WHEEL_DISTANCE) {
                s.wheel = 0;
                pullUp(s);
            }
        } else {
            s.wheel = 0;
        }
        clearTimeout(s.wheelTimer);
        s.wheelTimer = setTimeout(() => { s.wheel = 0; }, 400);
    };

    s.onTouchStart = (e) => {
        s.touch = { y: e.touches[0].clientY, top: isAtTop(wrapper), bottom: isAtBottom(wrapper), dy: 0 };
    };

    s.onTouchMove = (e) => {
        if (!s.touch) return;
        s.touch.dy = e.touches[0].clientY - s.touch.y;
        if (s.touch.top && s.touch.dy > 10 && isAtTop(wrapper) && !s.busy) {
            s.pulldown.style.display = 'block';
            show(s.pulldown, 'before');
        }
    };

    s.onTouchEnd = () => {
        const t = s.touch;
        s.touch = null;
        if (!t) return;
        if (t.top && t.dy > PULL_DISTANCE && isAtTop(wrapper)) {
            pullDown(s);
        } else {
            if (!s.busy) s.pulldown.style.display = 'none';
            if (t.bottom && t.dy < -PULL_DISTANCE && isAtBottom(wrapper)) {
                pullUp(s);
            }
        }
    };

    wrapper.addEventListener('scroll', s.onScroll, { passive: true });
    wrapper.addEventListener('wheel', s.onWheel, { passive: true });
    wrapper.addEventListener('touchstart', s.onTouchStart, { passive: true });
    wrapper.addEventListener('touchmove', s.onTouchMove, { passive: true });
    wrapper.addEventListener('touchend', s.onTouchEnd);
    wrapper.addEventListener('touchcancel', s.onTouchEnd);
    return s;
}

export function init(id, interop, pullingDownName, pullingUpName, scrollName) {
    dispose(id);
    // 元素一般在导入模块前已渲染；没有就稍等再试（最多约 1 秒）。
    let tries = 0;
    const tryAttach = () => {
        if (instances.has(id) && instances.get(id) !== null) return;
        const s = attach(id, interop, pullingDownName, pullingUpName, scrollName);
        if (s) {
            instances.set(id, s);
        } else if (tries++ < 20 && instances.has(id)) {
            setTimeout(tryAttach, 50);
        }
    };
    instances.set(id, null);
    tryAttach();
}

export function dispose(id) {
    const s = instances.get(id);
    instances.delete(id);
    if (!s) return;
    const w = s.wrapper;
    w.removeEventListener('scroll', s.onScroll);
    w.removeEventListener('wheel', s.onWheel);
    w.removeEventListener('touchstart', s.onTouchStart);
    w.removeEventListener('touchmove', s.onTouchMove);
    w.removeEventListener('touchend', s.onTouchEnd);
    w.removeEventListener('touchcancel', s.onTouchEnd);
    clearTimeout(s.wheelTimer);
    clearTimeout(s.scrollTimer);
}
