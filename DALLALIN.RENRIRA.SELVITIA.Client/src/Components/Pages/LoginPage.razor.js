// LoginPage 的登录表单（BaseModuleComp 按类型名导入，init/dispose 的参数是页面根元素 id）。
// 输入框按回车即登录：先让输入框失焦以提交 onchange 绑定的值，再点“登录”按钮。
const pages = new Map();

export function init(id) {
    dispose(id);
    const page = document.getElementById(id);
    if (!page) return;
    const onKeyDown = (e) => {
        if (e.key !== 'Enter' || e.target.tagName !== 'INPUT') return;
        e.preventDefault();
        e.target.blur();
        const button = page.querySelector('.login-form__button');
        if (button) setTimeout(() => button.click(), 0);
    };
    page.addEventListener('keydown', onKeyDown);
    pages.set(id, { page, onKeyDown });
}

export function dispose(id) {
    const s = pages.get(id);
    if (!s) return;
    pages.delete(id);
    s.page.removeEventListener('keydown', s.onKeyDown);
}
