// 荟管店（SELVITIA）的全局函数：C# 端用 IJSRuntime 按名字调用。
//   isInputFocus                ← BaseLayout.cs（KeyService 判断扫码枪按键是否该交给输入框）
//   inputFocus                  ← SearchComp、NumberInputComp、MobileAuthPopup
//   inputFocusAndSelectAll      ← StepperComp
//   inputAutoSelectAllOnFocus   ← NumberInputComp
//   setupInputValidators        ← NumberInputComp（参数为 NumberInputOptions：type、range、digits）
//   removeFocus                 ← BaseOverlayComp
// 另外把页面上的脚本错误交给 .NET 的 JsInvoke.JsLog 记日志。
(function () {
    'use strict';

    var ASSEMBLY = 'DALLALIN.RENRIRA.SELVITIA.Client';

    // 组件多在 OnInitializedAsync 里调用，此时元素可能还没渲染出来：每 50ms 找一次，最多约 2 秒。
    function withElement(id, action, tries) {
        var el = document.getElementById(id);
        if (el) {
            action(el);
        } else if ((tries || 0) < 40) {
            setTimeout(function () { withElement(id, action, (tries || 0) + 1); }, 50);
        }
    }

    function isTextInput(el) {
        if (!el) return false;
        if (el.isContentEditable || el.tagName === 'TEXTAREA') return true;
        if (el.tagName !== 'INPUT') return false;
        return ['checkbox', 'radio', 'button', 'submit', 'reset', 'file', 'image', 'range', 'color', 'hidden'].indexOf(el.type) < 0;
    }

    window.isInputFocus = function () {
        return isTextInput(document.activeElement);
    };

    window.inputFocus = function (id) {
        withElement(id, function (el) { el.focus(); });
    };

    window.inputFocusAndSelectAll = function (id) {
        withElement(id, function (el) {
            el.focus();
            if (el.select) el.select();
        });
    };

    window.inputAutoSelectAllOnFocus = function (id) {
        withElement(id, function (el) {
            if (el.__selectAllOnFocus) return;
            el.__selectAllOnFocus = true;
            el.addEventListener('focus', function () { if (el.select) el.select(); });
        });
    };

    // 按 NumberInputOptions 校验输入：type 为 "int" 时只能是整数，否则小数最多 digits 位；
    // range 为 "+" 时不能输入负号，"-" 时非零数自动带负号，"*" 时正负都行。
    function numberPattern(options) {
        var sign = options.range === '+' ? '' : '-?';
        var digits = options.type === 'int' ? 0 : Math.max(0, options.digits | 0);
        return new RegExp('^' + sign + '\\d*' + (digits > 0 ? '(\\.\\d{0,' + digits + '})?' : '') + '$');
    }

    // 输入前记下当前内容和光标（此时的内容含 Blazor 绑定写回的值），输入后不合规就退回去。
    function rememberNumber(el) {
        if (numberPattern(el.__numberOptions).test(el.value)) {
            el.__lastValid = el.value;
            el.__lastCaret = el.selectionStart;
        }
    }

    function checkNumber(el) {
        var options = el.__numberOptions;
        if (!numberPattern(options).test(el.value)) {
            el.value = el.__lastValid;
            if (el.setSelectionRange && el.__lastCaret != null) el.setSelectionRange(el.__lastCaret, el.__lastCaret);
        } else if (options.range === '-' && el.value.charAt(0) !== '-' && /[1-9]/.test(el.value)) {
            el.value = '-' + el.value;
        }
    }

    window.setupInputValidators = function (options, id) {
        withElement(id, function (el) {
            el.__numberOptions = options || {};
            el.__lastValid = '';
            el.__lastCaret = null;
            rememberNumber(el);
            if (el.__numberValidator) return;
            el.__numberValidator = true;
            el.addEventListener('focus', function () { rememberNumber(el); });
            el.addEventListener('beforeinput', function () { rememberNumber(el); });
            el.addEventListener('input', function () { checkNumber(el); });
        });
    };

    window.removeFocus = function () {
        var el = document.activeElement;
        if (el && el !== document.body && el.blur) el.blur();
    };

    // 脚本错误记到 .NET 日志（JsInvoke.JsLog，[JSInvokable] 未指定名字，即方法名）。
    var reporting = false;
    window.onerror = function (message, source, line, column, error) {
        if (reporting || !window.DotNet) return false;
        reporting = true;
        try {
            window.DotNet.invokeMethodAsync(ASSEMBLY, 'JsLog', {
                message: String(message),
                source: source,
                line: line,
                column: column,
                stack: error && error.stack
            }).catch(function () { });
        } catch (e) {
            // .NET 端还没连上时忽略
        }
        reporting = false;
        return false;
    };
})();
