/*
 * Collects keys that ScanKeyManager reports one at a time into a queue, while a 50 ms timer
 * decides when a burst has ended: a function key ends it on the next tick, and ordinary keys end
 * it after more than two intervals of silence. A burst of five or more keys goes to the current
 * key-input callback, and a shorter one is looked up by its last key in the current shortcut map.
 * Both kinds of callback are kept as stacks of component registrations, so removing a component
 * also drops every later one and restores the previous owner.
 */
using System.Collections.Generic;
using System.Timers;
using System.Threading.Tasks;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System.Collections.Concurrent;
using Android.Views;

namespace DALLALIN.RENRIRA.AndroidClient.Common;

/// <summary>
/// Routes key input and shortcut keys to components, and owns a System.Timers.Timer.
/// </summary>
public class KeyService : IDisposable
{
	List<(BaseComponent Component, Dictionary<string, Func<Task>> Callback)> _shortcutKeyCallbackEntries;

	/// <summary>
	/// The current shortcut map and its owning component form a pair, so set or clear them
	/// together.
	/// </summary>
	Dictionary<string, Func<Task>> _curShortcutKey = null;
	BaseComponent _curShortcutKeyComponent = null;
	/// <summary>
	/// Holds the same dictionary objects that become _curShortcutKey, so later RegisterShortcutKey
	/// calls also change the stacked entry.
	/// </summary>
	private List<(BaseComponent Component, Dictionary<string, Func<Task>> Callback)> _shortcutKeyCallbacks { get; set; }

    List<(BaseComponent Component, Func<List<InputKey>, Task> Callback)> _keyInputCallbackEntries;

    Func<List<InputKey>, Task> _curKeyInputCallback = null;
    BaseComponent _curKeyInputCallbackComponent = null;
    private List<(BaseComponent Component, Func<List<InputKey>, Task> Callback)> _keyInputCallbacks { get; set; }

	private ScanKeyManager _scanKeyManager;

	
	private bool _needConfirmInputFoucs; 
	private Func<Task<bool>> _isInputFoucsCallback; 
	/// <summary>
	/// Earlier values of _needConfirmInputFoucs, one pushed per BeginFoucsMonitoring call.
	/// </summary>
	private ConcurrentStack<bool> _needConfirmInputs;

	private readonly System.Timers.Timer _timer;
	private int _interval;
	/// <summary>
	/// The FIFO queue keeps key presses in arrival order.
	/// </summary>
	private ConcurrentQueue<InputKey> _inputKeys;
	/// <summary>
	/// Tick count of the latest key; 0 means no pending burst, and the timer then does nothing.
	/// </summary>
	private long _lastTick;
	/// <summary>
	/// Lets the timer end the burst at once when the newest key is a function key.
	/// </summary>
	private bool _isFunctionKey;

	public KeyService(ScanKeyManager scanKeyManager)
	{
		_shortcutKeyCallbacks = new();
		_keyInputCallbacks = new();
		_needConfirmInputs = new();
		_inputKeys = new();
		_interval = 50;

		_scanKeyManager = scanKeyManager;
		_scanKeyManager.RegisterCallback(OnKeyCallback);

		_timer = new System.Timers.Timer();
		_timer.Interval = _interval;
		_timer.Elapsed += _timer_Elapsed;
		// The timer stays off until the first key arrives.
		_timer.Enabled = false;
	}

	/// <summary>
	/// 定时器回调（线程池线程）
	/// </summary>
	private async void _timer_Elapsed(object? sender, ElapsedEventArgs e)
	{
		// With a 50 ms interval, a key at tick 1000 is handled at the first tick after 1100;
		// exceptions are logged here because an async void handler would otherwise let them
		// escape.
		try
		{
			// 功能键立即处理；普通键在两个间隔内没有新输入时处理
			if (_lastTick > 0 && (_isFunctionKey || Environment.TickCount64 - _lastTick > _interval * 2))
			{
				await OnKeyInputFinished();
			}
		}
		catch (Exception ex)
		{
			LogUtil.Error(ex);
		}
	}

	/// <summary>
	/// 按键回调（由ScanKeyManager调用）
	/// </summary>
	/// <param name="key"></param>
	public void OnKeyCallback(InputKey key)
	{
		// A later ordinary key clears an earlier function-key flag, so the burst waits for silence
		// again.
		_isFunctionKey = key.IsFunctionKey;
		_lastTick = Environment.TickCount64;
		_inputKeys.Enqueue(key);
		_timer.Enabled = true;
	}

	/// <summary>
	/// 输入完成：多于4个键视为扫码输入，交给当前的键盘输入回调；否则按最后一个键执行快捷键
	/// </summary>
	private async Task OnKeyInputFinished()
	{
		var keys = new List<InputKey>();
		while (_inputKeys.TryDequeue(out var item))
		{
			keys.Add(item);
		}
		// Resetting the tick marks the burst as handled until a new key arrives.
		_lastTick = 0;
		_isFunctionKey = false;
		_timer.Enabled = false;

		// 回调在注册它的组件的渲染线程中执行
		if (keys.Count > 4)
		{
			// Five or more keys, e.g. six digits plus Enter, count as scanner input.
			var keyInputCallback = _curKeyInputCallback;
			// Scanner input is dropped while IsInputFoucs reports a focused input box.
			if (keyInputCallback != null && !await IsInputFoucs())
			{
				await _curKeyInputCallbackComponent.InvokeOnRenderer(() => keyInputCallback(keys));
			}
		}
		else if (keys.Count > 0)
		{
			// For one to four keys only the last key's Keycode name is looked up, e.g. F1 alone
			// looks up "F1".
			var key = keys[keys.Count - 1];
			if (_curShortcutKey != null && _curShortcutKey.TryGetValue(key.Code.ToString(), out var callback) && callback != null)
			{
				await _curShortcutKeyComponent.InvokeOnRenderer(callback);
			}
		}
	}

	#region 键盘输入回调

	/// <summary>
	/// 注册键盘输入回调，后注册的组件接收输入
	/// </summary>
	/// <param name="component"></param>
	/// <param name="callback"></param>
	public void RegisterKeyInputCallback(BaseComponent component, Func<List<InputKey>, Task> callback)
	{
		// A null component is ignored because its renderer is needed to invoke the callback.
		if (component == null)
		{
			return;
		}
		_curKeyInputCallbackComponent = component;
		_curKeyInputCallback = callback;
		_keyInputCallbacks.Add((component, callback));
	}

	/// <summary>
	/// 取消键盘输入回调：同时取消该组件之后注册的回调，恢复到之前的组件
	/// </summary>
	/// <param name="component"></param>
	public void UnRegisterKeyInputCallback(BaseComponent component)
	{
		// Removes this component and all later ones: with A, B, C stacked, removing B leaves A
		// current.
		var index = _keyInputCallbacks.FindIndex(x => x.Component == component);
		if (index < 0)
		{
			return;
		}
		_keyInputCallbacks.RemoveRange(index, _keyInputCallbacks.Count - index);
		// On an empty stack LastOrDefault gives a tuple of nulls, so no callback is current and
		// scanner input is ignored.
		var last = _keyInputCallbacks.LastOrDefault();
		_curKeyInputCallbackComponent = last.Component;
		_curKeyInputCallback = last.Callback;
	}

	#endregion

	#region 快捷键

	/// <summary>
	/// 开启快捷键：该组件成为当前快捷键的所有者
	/// </summary>
	/// <param name="component"></param>
	/// <param name="shortcutKeys"></param>
	public void OpenShortcutKey(BaseComponent component, Dictionary<string, Func<Task>> shortcutKeys)
	{
		_curShortcutKeyComponent = component;
		// A fresh map per component keeps the previous owner's keys inactive while this one owns
		// shortcuts.
		_curShortcutKey = new Dictionary<string, Func<Task>>();
		_shortcutKeyCallbacks.Add((component, _curShortcutKey));
		RegisterShortcutKey(shortcutKeys);
	}

	/// <summary>
	/// 向当前组件注册快捷键，同名的键被覆盖
	/// </summary>
	/// <param name="shortcutKeys"></param>
	public void RegisterShortcutKey(Dictionary<string, Func<Task>> shortcutKeys)
	{
		// This throws when no component has an open map, including after the last one was closed.
		if (_curShortcutKey == null)
		{
			throw MessageException.GetException("当前页面没有开启快捷键");
		}
		if (shortcutKeys != null)
		{
			foreach (var item in shortcutKeys)
			{
				// The indexer replaces an existing callback with the same key name instead of
				// throwing.
				_curShortcutKey[item.Key] = item.Value;
			}
		}
	}

	/// <summary>
	/// 向当前组件注册快捷键
	/// </summary>
	/// <param name="code"></param>
	/// <param name="callback"></param>
	public void RegisterShortcutKey(Keycode code, Func<Task> callback)
	{
		// The key is stored by its Keycode name, the same form OnKeyInputFinished looks up.
		RegisterShortcutKey(new Dictionary<string, Func<Task>>() { { code.ToString(), callback } });
	}

	/// <summary>
	/// 关闭快捷键：同时关闭该组件之后开启的快捷键，恢复到之前的组件
	/// </summary>
	/// <param name="component"></param>
	public void CloseShortcutKey(BaseComponent component)
	{
		var index = _shortcutKeyCallbacks.FindIndex(x => x.Component == component);
		if (index < 0)
		{
			return;
		}
		_shortcutKeyCallbacks.RemoveRange(index, _shortcutKeyCallbacks.Count - index);
		// An empty stack leaves no current map, so shortcuts are ignored until the next
		// OpenShortcutKey.
		var last = _shortcutKeyCallbacks.LastOrDefault();
		_curShortcutKeyComponent = last.Component;
		_curShortcutKey = last.Callback;
	}

	#endregion

	#region 输入框聚焦监听

	/// <summary>
	/// 开始聚焦监听：needConfirmInputFoucs为true时，扫码输入在输入框聚焦时不交给回调
	/// </summary>
	/// <param name="needConfirmInputFoucs"></param>
	public void BeginFoucsMonitoring(bool needConfirmInputFoucs)
	{
		// The previous setting is saved so nested monitors restore it in reverse order.
		_needConfirmInputs.Push(_needConfirmInputFoucs);
		_needConfirmInputFoucs = needConfirmInputFoucs;
	}

	/// <summary>
	/// 结束聚焦监听，恢复之前的设置
	/// </summary>
	public void EndFoucsMonitoring()
	{
		// An End call with nothing saved keeps the current setting.
		if (_needConfirmInputs.TryPop(out var needConfirmInputFoucs))
		{
			_needConfirmInputFoucs = needConfirmInputFoucs;
		}
	}

	/// <summary>
	/// 是否聚焦输入框
	/// </summary>
	/// <returns></returns>
	private async Task<bool> IsInputFoucs()
	{
		// Without the flag or a focus callback, input counts as unfocused and is delivered.
		if (_needConfirmInputFoucs && _isInputFoucsCallback != null)
		{
			return await _isInputFoucsCallback();
		}
		return false;
	}

	#endregion

	public void Dispose()
	{
		// Detaches from the scan manager before the timer is disposed, so no more keys are queued.
		_scanKeyManager?.UnRegisterCallback();
		_timer?.Dispose();
	}
}
