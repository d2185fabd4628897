/*
 * Turns the key stream from ScanKeyManager into bursts and sends each burst to whichever page
 * component is current. Each key is queued and stamps a time. A 30 ms timer flushes the queue on
 * the next tick after a function key, or once more than 60 ms have passed since the last key. A
 * burst of more than four keys goes to the current key-input callback, and only when no input
 * field reports focus. A shorter burst runs the current shortcut whose name matches its last key.
 * Components register in stack order: removing one also drops everything registered after it, and
 * the new last entry becomes current.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Timers;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using DALLALIN.RENRIRA.SELVITIA.Client.Components;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Timer = System.Timers.Timer;

namespace DALLALIN.RENRIRA.SELVITIA.Client
{
    /// <summary>
    /// Dispose detaches OnKeyCallback from the ScanKeyManager and disposes the timer.
    /// </summary>
    public class KeyService: IDisposable
    {
        /// <summary>
        /// 键盘输入回调列表
        /// </summary>
        List<(BaseComp comp, Func<List<InputKey>,Task> callback)> _keyInputCallbacks { get; set; } = new();
        /// <summary>
        /// 当前信息的键盘输入回调
        /// </summary>
        private Func<List<InputKey>, Task> _curKeyInputCallback;
        /// <summary>
        /// Owner of _curKeyInputCallback. It is kept equal to the last entry of _keyInputCallbacks
        /// after an unregister, or null when the list is empty.
        /// </summary>
        private BaseComp _curKeyInputCallbackComponent;

        /// <summary>
        /// 快捷键回调列表
        /// </summary>
        List<(BaseComp comp,Dictionary<string,Func<Task>> dic)> _shortcutKeyCallbacks { get; set; } = new();
        /// <summary>
        /// 当前信息的快捷键回调
        /// </summary>
        Dictionary<string, Func<Task>> _curShortcutKey;
        /// <summary>
        /// Owner of _curShortcutKey, used in log messages. Because it is dereferenced when logging,
        /// it must be non-null whenever _curShortcutKey holds entries that can fire.
        /// </summary>
        private BaseComp _curShortcutKeyComponent;


        /// <summary>
        /// ScanKeyManager keeps a single callback slot, so this service replaces any callback
        /// registered there before.
        /// </summary>
        ScanKeyManager _scanKeyManager;

        /// <summary>
        /// 输入间隔时间
        /// </summary>
        private int _interval = 30;

        /// <summary>
        /// 输入聚焦监听
        /// </summary>
        private Func<Task<bool>> _isInputFoucsCallback;

        /// <summary>
        /// 键盘输入队列
        /// </summary>
        ConcurrentQueue<InputKey> _inputKeys = new();

        /// <summary>
        /// This is a System.Timers.Timer with no synchronizing object, so Elapsed is raised on
        /// thread-pool threads. AutoReset stays at its default, so it keeps firing every interval
        /// until ResumeSetting disables it.
        /// </summary>
        private readonly Timer _timer;

        /// <summary>
        /// 最后时间
        /// </summary>
        private long _lastTick = 0;

        /// <summary>
        /// 是否是功能键
        /// </summary>
        private bool _isFunctionKey;
        
        public KeyService(ScanKeyManager scanKeyManager)
        {
            _scanKeyManager = scanKeyManager;
            _scanKeyManager.RegisterCallback(OnKeyCallback);
            LogUtil.ConsoleLog($"KeyService 构造函数，间隔：{_interval}ms");

            _timer = new Timer();
            // Ticks every 30 ms. Bursts are then flushed between 60 and 90 ms after their last
            // key.
            _timer.Interval = _interval;
            _timer.Elapsed += _timer_Elapsed;
            _timer.Enabled = false;
        }

        /// <summary>
        /// async void is needed to fit the event signature. OnTimerExecute catches its own
        /// exceptions, so none escape onto the thread pool.
        /// </summary>
        private async void _timer_Elapsed(object? sender, ElapsedEventArgs e)
        {
            LogUtil.ConsoleLog($"[{Thread.CurrentThread.ManagedThreadId}]_timer_Elapsed执行");
            await OnTimerExecute();
        }

        /// <summary>
        /// Activity的keyDispatch回调
        /// </summary>
        /// <param name="key"></param>
        public void OnKeyCallback(InputKey key)
        {
            LogUtil.ConsoleLog($"键盘输入："+key.ShortcutKey);

            // Only the most recent key's flag counts. In "1","2",Enter, the Enter flushes all
            // three keys on the next tick without waiting for the 60 ms gap.
            _isFunctionKey = key.IsFunctionKey;
            // Stored in Stopwatch ticks. Stopwatch.GetElapsedTime converts it back into a
            // TimeSpan.
            _lastTick = Stopwatch.GetTimestamp();

            _inputKeys.Enqueue(key);

            // Enabling an already running timer keeps it running; ResumeSetting turns it off when
            // each flush starts.
            _timer.Enabled = true;
        }

        /// <summary>
        /// 定时器执行
        /// </summary>
        /// <returns></returns>
        private async Task OnTimerExecute()
        {
            try
            {
                // A value of 0 means nothing is pending. ResumeSetting sets it to 0 before any
                // await, so ticks that fire while a callback is still running do nothing.
                if (_lastTick > 0)
                {
                    // 功能案件，直接执行
                    if (_isFunctionKey)
                    {
                        await OnKeyInputFinished();
                    }
                    else if (Stopwatch.GetElapsedTime(_lastTick).TotalMilliseconds > _interval * 2)
                    {
                        // Example: keys arrive at 0, 10 and 20 ms. Ticks at 30, 60 and 90 ms see
                        // 10, 40 and 70 ms since the last key. Only the 90 ms tick passes the 60
                        // ms threshold and flushes.
                        await OnKeyInputFinished();
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error("[OnTimerExecute]", ex);
            }
        }

        /// <summary>
        /// 输入完成
        /// </summary>
        public async Task OnKeyInputFinished()
        {
            // Drains the queue in arrival order; keys arriving during the awaits below stay queued
            // and restart the timer for the next burst.
            // 恢复设置
            ResumeSetting();
            // This takes every key queued so far, including any that arrived after the timer
            // decided to flush.
            var keys = GetInputKeysList();
            if (keys.Count > 0)
            {
                // 输入长度大于4时，判定输入框聚焦状态
                if (keys.Count > 4)
                {
                    // Bursts of five or more keys are handed over whole. If no callback is
                    // current, or if the focus check returns true, the burst is dropped and
                    // nothing else receives it.
                    if (_curKeyInputCallback!=null)
                    {
                        if (! await IsInputFoucs())
                        {
                            await _curKeyInputCallback(keys);
                        }
                    }
                }
                else
                {
                    // Only the last key of a 1–4 key burst is looked up, and the earlier keys are
                    // discarded. The lookup uses Value, not ShortcutKey, so modifiers are ignored:
                    // Ctrl+S looks up "s". Function keys carry their MauiKeyCode name, for example
                    // "Enter".
                    InputKey key = keys.LastOrDefault();

                    // 当页面在执行键盘输入回调时，无法触发快捷键
                    // 快捷键Key
                    if (_curShortcutKey != null && _curShortcutKey.ContainsKey(key.Value))
                    {
                        var callback = _curShortcutKey[key.Value];
                        if (callback != null)
                        {
                            LogUtil.ConsoleLog($"[{_curShortcutKeyComponent.GetType().Name}-{_curShortcutKeyComponent.GetHashCode()}]执行快捷键：" + key.Value);
                            // 与页面输入值延迟一段时间，待页面输入下一步时，避免按键冲突
                            await Task.Delay(50);
                            // Once the shortcut starts, further keys queue up and restart the
                            // timer for the next burst.
                            await callback();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取列表，并将队列进行清空
        /// </summary>
        /// <returns></returns>
        private List<InputKey> GetInputKeysList()
        {
            List<InputKey> list = new List<InputKey>();
            // Loops until the queue is empty, so keys enqueued during the loop are included in
            // this list.
            while (!_inputKeys.IsEmpty)
            {
                bool isSucc = _inputKeys.TryDequeue(out InputKey key);
                if (isSucc)
                {
                    list.Add(key);
                }
            }
            return list;
        }

        /// <summary>
        /// 恢复设置
        /// </summary>
        private void ResumeSetting()
        {
            // After this, ticks are no-ops until OnKeyCallback stamps a new time and re-enables
            // the timer.
            _lastTick = 0;
            _isFunctionKey = false;
            _timer.Enabled = false;
        }

        public void Dispose()
        {
            if (_scanKeyManager != null)
            {
                // Clears the manager's single slot even if another callback was registered there
                // later.
                _scanKeyManager.UnRegisterCallback();
            }

            if (_timer != null)
            {
                _timer.Dispose();
            }
        }
        
        #region 键盘输入回调

        /// <summary>
        /// 注册扫码回调， 通过组件开启扫码
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="comp"></param>
        /// <returns></returns>
        public void RegisterKeyInputCallback(BaseComp comp, Func<List<InputKey>, Task> callback = null)
        {
            // A null component is ignored. A null callback is still recorded, and while that entry
            // is current, long bursts are dropped.
            if (comp == null)
            {
                return;
            }
            _curKeyInputCallbackComponent = comp;
            _curKeyInputCallback = callback;

            // Entries are appended even when the component is already present. A duplicate is
            // removed together with the first occurrence of that component.
            _keyInputCallbacks.Add((comp, _curKeyInputCallback));
            LogUtil.ConsoleLog($"[{comp.GetType().Name}-{comp.GetHashCode()}]注册键盘输入");

        }

        /// <summary>
        /// 取消键盘输入回调
        /// </summary>
        /// <param name="comp"></param>
        public void UnRegisterKeyInputCallback(BaseComp comp)
        {
            if (_keyInputCallbacks.Count <= 0)
            {
                LogUtil.ConsoleLog($"[{comp.GetType().Name}-{comp.GetHashCode()}]取消注册键盘输入时，对象列表为空");
                return;
            }

            int index = GetIndexForKeyInputCallback(comp);
            if (index < 0)
            {
                LogUtil.ConsoleLog($"[{comp.GetType().Name}-{comp.GetHashCode()}]取消注册键盘输入，没有找到可取消的对象");
            }
            else
            {
                // Removes the first entry for comp and every entry after it. Example: [A,B,C] with
                // B unregistered gives index 1 and count 2, leaving [A] with A current.
                int count = _keyInputCallbacks.Count - index;
                _keyInputCallbacks.RemoveRange(index,count);

                // When the list becomes empty, LastOrDefault yields a tuple with null comp and
                // null callback, which clears the current state.
                var temp = _keyInputCallbacks.LastOrDefault();
                _curKeyInputCallbackComponent = temp.comp;
                _curKeyInputCallback = temp.callback;

                LogUtil.ConsoleLog($"[{comp.GetType().Name}-{comp.GetHashCode()}]取消注册键盘输入，共取消{count}个对象");
            }
        }

        /// <summary>
        /// 获取KeyInputCallback的Index
        /// </summary>
        /// <param name="comp"></param>
        /// <returns></returns>
        private int GetIndexForKeyInputCallback(BaseComp comp)
        {
            int index = -1;
            for (int i = 0; i < _keyInputCallbacks.Count; i++)
            {
                // Compares components with ==, so a component must pass the same instance it
                // registered with.
                if (_keyInputCallbacks[i].comp == comp)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// 清空注册的键盘输入回调
        /// </summary>
        /// <param name="comp"></param>
        public void ClearAllRegisterKeyInputCallback(BaseComp comp)
        {
            // The argument is used only for logging. Every registration is dropped, whoever made
            // it.
            LogUtil.ConsoleLog($"[{comp.GetType().Name}-{comp.GetHashCode()}]清空键盘输入回调");
            _curKeyInputCallbackComponent = null;
            _curKeyInputCallback = null;
            _keyInputCallbacks.Clear();
        }

        #endregion

        #region 快捷键相关方法

        /// <summary>
        /// 开启快捷键
        /// </summary>
        /// <param name="comp"></param>
        /// <param name="dic"></param>
        public void OpenShortcutKey(BaseComp comp, Dictionary<string,Func<Task>> dic = null)
        {
            _curShortcutKeyComponent = comp;
            // Each call pushes a fresh empty dictionary. This hides the previous component's
            // shortcuts until CloseShortcutKey removes this entry.
            _curShortcutKey = new();
            RegisterShortcutKey(dic);
            // The dictionary is stored by reference, so later RegisterShortcutKey calls add to
            // this stack entry.
            _shortcutKeyCallbacks.Add((comp, _curShortcutKey));
            LogUtil.ConsoleLog($"[{comp.GetType().Name}-{comp.GetHashCode()}]打开快捷键");
        }

        /// <summary>
        /// 注册快捷键
        /// </summary>
        public void RegisterShortcutKey(Dictionary<string, Func<Task>> dic)
        {
            if (_curShortcutKey == null)
            {
                // Thrown when OpenShortcutKey was never called, or after ClearShortcutKey. It is
                // also thrown after CloseShortcutKey empties the stack.
                throw MessageException.GetException("当前页面没有开启快捷键");
            }

            if (dic != null)
            {
                // 注册快捷键
                foreach (var key in dic.Keys)
                {
                    // An existing name is overwritten, so the last registration for a key wins.
                    _curShortcutKey[key] = dic[key];
                }
                LogUtil.ConsoleLog($"[{_curShortcutKeyComponent.GetType().Name}-{_curShortcutKeyComponent.GetHashCode()}]注册快捷键：{_curShortcutKey.Keys.JoinString(",")}");
            }
        }

        /// <summary>
        /// 注册快捷键
        /// </summary>
        /// <param name="key"></param>
        /// <param name="func"></param>
        public void RegisterShortcutKey(string key, Func<Task> func)
        {
            this.RegisterShortcutKey(new() { { key, func } });
        }

        /// <summary>
        /// 注册快捷键
        /// </summary>
        /// <param name="code"></param>
        /// <param name="func"></param>
        public void RegisterShortcutKey(MauiKeyCode code, Func<Task> func)
        {
            // The enum name matches the Value ScanKeyManager gives function keys, for example
            // "F2".
            this.RegisterShortcutKey(new() { { code.ToString(), func } });
        }

        /// <summary>
        /// 注册Enter快捷键
        /// </summary>
        /// <param name="callback"></param>
        public void RegisterEnterKey(Func<Task> callback)
        {
            // Uses the name "Enter", the same value a flushed Enter key carries.
            this.RegisterShortcutKey(new() { { MauiKeyCode.Enter.ToString(), callback } });
        }

        /// <summary>
        /// 关闭快捷键
        /// </summary>
        /// <param name="comp"></param>
        public void CloseShortcutKey(BaseComp comp)
        {
            if (_shortcutKeyCallbacks.Count == 0)
            {
                Console.WriteLine($"[{comp.GetType().Name}-{comp.GetHashCode()}]关闭快捷键时，对象列表为空");
            }
            else
            {
                var index = GetIndexForShortcutKey(comp);
                if (index < 0)
                {
                    LogUtil.ConsoleLog($"[{comp.GetType().Name}-{comp.GetHashCode()}]关闭快捷键，没找到需要关闭的对象");
                }
                else
                {
                    // Same stack rule as key input: closing B in [A,B,C] also closes C, and A's
                    // dictionary becomes current again.
                    int count = _shortcutKeyCallbacks.Count - index;
                    _shortcutKeyCallbacks.RemoveRange(index, count);

                    // An empty stack yields a null dictionary, so shortcuts stop firing and
                    // RegisterShortcutKey throws until a new OpenShortcutKey.
                    var temp = _shortcutKeyCallbacks.LastOrDefault();
                    _curShortcutKeyComponent = temp.comp;
                    _curShortcutKey = temp.dic;
                    LogUtil.ConsoleLog($"[{comp.GetType().Name}-{comp.GetHashCode()}]关闭快捷键，共关闭{count}个对象");
                }
            }
        }

        /// <summary>
        /// 获取快捷的Index
        /// </summary>
        /// <param name="comp"></param>
        /// <returns></returns>
        private int GetIndexForShortcutKey(BaseComp comp)
        {
            int index = -1;
            for (int i = 0; i < _shortcutKeyCallbacks.Count; i++)
            {
                if (_shortcutKeyCallbacks[i].comp == comp)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// 清空快捷键
        /// </summary>
        public void ClearShortcutKey()
        {
            LogUtil.ConsoleLog($"清空快捷键");
            // After clearing, RegisterShortcutKey throws until some component calls
            // OpenShortcutKey again.
            _curShortcutKeyComponent = null;
            _curShortcutKey = null;
            _shortcutKeyCallbacks.Clear();
        }
        #endregion
        #region 输入框聚焦监听

        /// <summary>
        /// 初始化聚焦监听
        /// </summary>
        public void InitFoucsMonitoring(Func<Task<bool>> isInputFoucsCallback)
        {
            // Only one focus check is kept. A new call replaces the previous one.
            _isInputFoucsCallback = isInputFoucsCallback;
        }


        /// <summary>
        /// 是否聚焦输入框
        /// </summary>
        /// <returns></returns>
        private async Task<bool> IsInputFoucs()
        {
            if (_isInputFoucsCallback != null)
            {
                return await _isInputFoucsCallback();
            }
            // With no focus check installed, long bursts are always delivered to the current
            // key-input callback.
            return false;
        }
        #endregion

    }
}
