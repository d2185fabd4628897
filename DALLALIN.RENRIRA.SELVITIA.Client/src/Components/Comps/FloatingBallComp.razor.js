// FloatingBallComp 的悬浮球（BaseModuleComp 按类型名导入）。
// 点一下调 .NET 的 clickName（ClickCallback，开始扫码）；按住拖动可以挪开，拖动不算点击。
const balls = new Map();

const DRAG_THRESHOLD = 6; // 移动超过此距离（px）算拖动

export function init(id, interop, clickName) {
    dispose(id);
    const ball = document.getElementById(id);
    if (!ball) return;
    const s = { ball, start: null, moved: false };

    s.onDown = (e) => {
        const rect = ball.getBoundingClientRect();
        s.start = { x: e.clientX, y: e.clientY, left: rect.left, top: rect.top };
        s.moved = false;
        ball.setPointerCapture(e.pointerId);
    };

    s.onMove = (e) => {
        if (!s.start) return;
        const dx = e.clientX - s.start.x;
        const dy = e.clientY - s.start.y;
        if (!s.moved && Math.abs(dx) + Math.abs(dy) < DRAG_THRESHOLD) return;
        s.moved = true;
        const maxLeft = window.innerWidth - ball.offsetWidth;
        const maxTop = window.innerHeight - ball.offsetHeight;
        ball.style.left = Math.min(Math.max(0, s.start.left + dx), maxLeft) + 'px';
        ball.style.top = Math.min(Math.max(0, s.start.top + dy), maxTop) + 'px';
        ball.style.right = 'auto';
        ball.style.bottom = 'auto';
    };

    s.onUp = () => {
        if (!s.start) return;
        s.start = null;
        if (!s.moved) {
            interop.invokeMethodAsync(clickName).catch(() => { });
        }
    };

    s.onCancel = () => { s.start = null; };

    ball.addEventListener('pointerdown', s.onDown);
    ball.addEventListener('pointermove', s.onMove);
    ball.addEventListener('pointerup', s.onUp);
    ball.addEventListener('pointercancel', s.onCancel);
    balls.set(id, s);
}

export function dispose(id) {
    const s = balls.get(id);
    if (!s) return;
    balls.delete(id);
    s.ball.removeEventListener('pointerdown', s.onDown);
    s.ball.removeEventListener('pointermove', s.onMove);
    s.ball.removeEventListener('pointerup', s.onUp);
    s.ball.removeEventListener('pointercancel', s.onCancel);
}
