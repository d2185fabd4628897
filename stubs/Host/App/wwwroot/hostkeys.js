// Stand-in for the device's hardware keyboard: key presses on the page go to the app's activity
// (Host.KeyInput.HostKey), in order, as Android key events.
(function () {
    let queue = Promise.resolve();
    function send(e, down) {
        const caps = e.getModifierState && e.getModifierState('CapsLock');
        queue = queue.then(() => DotNet.invokeMethodAsync('Host', 'HostKey', e.code, down, e.shiftKey, e.ctrlKey, e.altKey, !!caps)).catch(() => { });
    }
    document.addEventListener('keydown', e => send(e, true), true);
    document.addEventListener('keyup', e => send(e, false), true);
})();
