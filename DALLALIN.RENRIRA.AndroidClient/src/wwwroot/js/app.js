// 收银（POS）的全局函数：C# 端用 IJSRuntime 按名字调用。
//   setFocus ← Pages/Cashier/Index.razor.cs（弹窗关闭后把焦点还给商品搜索框）
//   keyboardInput ← Components/KeyboardComp.razor.cs（虚拟键盘的字符输入到当前的输入框，"\b"为退格）
//   scrollSelectedIntoView ← Pages/Cashier/Components/ShopingCartList.razor.cs（选中的明细滚动到可见处）
(function () {
    'use strict';

    window.setFocus = function (id) {
        var el = document.getElementById(id);
        if (el) el.focus();
    };

    window.keyboardInput = function (text) {
        var el = document.activeElement;
        if (!el || el.tagName !== 'INPUT') return;
        var start = el.selectionStart == null ? el.value.length : el.selectionStart;
        var end = el.selectionEnd == null ? el.value.length : el.selectionEnd;
        if (text === '\b') {
            if (start === end && start > 0) start--;
            text = '';
        }
        el.value = el.value.slice(0, start) + text + el.value.slice(end);
        el.selectionStart = el.selectionEnd = start + text.length;
        el.dispatchEvent(new Event('input', { bubbles: true }));
    };

    window.scrollSelectedIntoView = function (selector) {
        var el = document.querySelector(selector);
        if (el) el.scrollIntoView({ block: 'nearest' });
    };
})();
