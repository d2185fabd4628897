// FieldCascaderComp 的级联选择（BaseModuleComp 按类型名导入）。
// init(id, 标题, 当前值 id, 选项 [{id, parentId, name}], leafOnly, .NET 引用, 回调名)：
// 点字段弹出一层层的选项列表；有下级的项进入下一层，末级项选中后回调 .NET（Callback(FieldCascaderItem)）并关闭。
// leafOnly 为 false 时，点有下级的项也会先回调一次。父级 id 不在选项里的项是第一层。
const cascaders = new Map();

function childrenOf(items, parentId) {
    const ids = new Set(items.map(o => o.id));
    return items.filter(o => parentId === null ? !ids.has(o.parentId) : o.parentId === parentId);
}

function close(s) {
    if (s.panel) {
        s.panel.remove();
        s.panel = null;
    }
}

function open(s) {
    close(s);
    const path = [];
    const mask = document.createElement('div');
    mask.style.cssText = 'position:fixed;top:0;right:0;bottom:0;left:0;z-index:10;background:rgba(0,0,0,.4);display:flex;align-items:flex-end;';
    const panel = document.createElement('div');
    panel.style.cssText = 'width:100%;max-height:70vh;display:flex;flex-direction:column;background:#fff;';
    const header = document.createElement('div');
    header.style.cssText = 'display:flex;align-items:center;gap:.5rem;padding:.75rem 1rem;font-weight:bold;';
    const back = document.createElement('span');
    back.textContent = '‹';
    back.style.cssText = 'cursor:pointer;padding:0 .5rem;';
    const title = document.createElement('span');
    title.style.flex = '1';
    const closeBtn = document.createElement('span');
    closeBtn.textContent = '×';
    closeBtn.style.cssText = 'cursor:pointer;padding:0 .5rem;';
    const list = document.createElement('div');
    list.style.cssText = 'flex:1;min-height:0;overflow-y:auto;';
    header.append(back, title, closeBtn);
    panel.append(header, list);
    mask.append(panel);

    const report = (item) => s.interop.invokeMethodAsync(s.callbackName, item).catch(() => { });

    const render = () => {
        const parent = path.length ? path[path.length - 1] : null;
        back.style.visibility = parent ? 'visible' : 'hidden';
        title.textContent = parent ? parent.name : (s.title || '请选择');
        list.textContent = '';
        for (const item of childrenOf(s.items, parent ? parent.id : null)) {
            const row = document.createElement('div');
            const hasChildren = childrenOf(s.items, item.id).length > 0;
            row.textContent = (item.id === s.valueId ? '✓ ' : '') + (item.name || '') + (hasChildren ? ' ›' : '');
            row.style.cssText = 'padding:.75rem 1rem;border-bottom:1px solid #eee;cursor:pointer;';
            row.addEventListener('click', () => {
                if (hasChildren) {
                    if (!s.leafOnly) {
                        s.valueId = item.id;
                        report(item);
                    }
                    path.push(item);
                    render();
                } else {
                    s.valueId = item.id;
                    report(item);
                    close(s);
                }
            });
            list.append(row);
        }
    };

    back.addEventListener('click', () => { path.pop(); render(); });
    closeBtn.addEventListener('click', () => close(s));
    mask.addEventListener('click', (e) => { if (e.target === mask) close(s); });
    render();
    document.body.append(mask);
    s.panel = mask;
}

export function init(id, title, valueId, items, leafOnly, interop, callbackName) {
    dispose(id);
    const el = document.getElementById(id);
    if (!el) return;
    const s = { el, title, valueId, items: items || [], leafOnly, interop, callbackName, panel: null };
    s.onClick = () => open(s);
    el.addEventListener('click', s.onClick);
    cascaders.set(id, s);
}

export function dispose(id) {
    const s = cascaders.get(id);
    if (!s) return;
    cascaders.delete(id);
    s.el.removeEventListener('click', s.onClick);
    close(s);
}
