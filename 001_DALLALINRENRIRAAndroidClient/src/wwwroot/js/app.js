// 收银（POS）的全局函数：C# 端用 IJSRuntime 按名字调用。
//   setFocus ← Pages/Cashier/Index.razor.cs（弹窗关闭后把焦点还给商品搜索框）
(function () {
    'use strict';

    window.setFocus = function (id) {
        var el = document.getElementById(id);
        if (el) el.focus();
    };
})();
