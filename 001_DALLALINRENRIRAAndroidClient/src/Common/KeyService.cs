using System.Collections.Generic;
using System.Timers;
using System.Threading.Tasks;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System.Collections.Concurrent;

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
	private List<(BaseComponent Component, Dictionary<string, Func<Task>> Callback)> _shortcutKeyCallbacks { get; set; }

    List<(BaseComponent Component, Func<List<InputKey>, Task> Callback)> _keyInputCallbackEntries;

    Func<List<InputKey>, Task> _curKeyInputCallback = null;
    BaseComponent _curKeyInputCallbackComponent = null;
    private List<(BaseComponent Component, Func<List<InputKey>, Task> Callback)> _keyInputCallbacks { get; set; }

	private ScanKeyManager _scanKeyManager;

	
	private bool _needConfirmInputFoucs; 
	private Func<Task<bool>> _isInputFoucsCallback; 
	private ConcurrentStack<bool> _needConfirmInputs;

	private readonly System.Timers.Timer _timer;
	private int _interval;
	/// <summary>
	/// The FIFO queue keeps key presses in arrival order.
	/// </summary>
	private ConcurrentQueue<InputKey> _inputKeys;
	private long _lastTick;
	private bool _isFunctionKey;
}
