/*
 * An on-screen keyboard that types into the focused input through a JavaScript call and holds no
 * text of its own. Open sets the layout and both open flags, then re-renders. Close and Toggle
 * both go through Open, and Toggle reads _isOpened to decide, opening the number layout when
 * closed.
 */
using BootstrapBlazor.Components;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class KeyboardComp : BaseComponent
{
    [Inject] private ScanKeyManager scanKeyManager { get; set; }

    private KeyboardType CurrentKeyboardType { get; set; } = KeyboardType.None;

	/// <summary>
	/// IsOpened and _isOpened are separate storage; setting one does not change the other.
	/// </summary>
	public bool IsOpened { get; set; }

	private bool _isOpened;

	[Inject] private Microsoft.JSInterop.IJSRuntime JS { get; set; }

	/// <summary>
	/// 打开虚拟键盘
	/// </summary>
	public void Open(KeyboardType keyboardType)
	{
		CurrentKeyboardType = keyboardType;
		// Any layout other than None counts as open, so Close, which passes None, clears both
		// flags.
		IsOpened = _isOpened = keyboardType != KeyboardType.None;
		StateHasChanged();
	}

	/// <summary>
	/// 关闭虚拟键盘
	/// </summary>
	public void Close()
	{
		Open(KeyboardType.None);
	}

	/// <summary>
	/// 切换打开、关闭
	/// </summary>
	public void Toggle()
	{
		Open(_isOpened ? KeyboardType.None : KeyboardType.Number);
	}

	/// <summary>
	/// 按键：字符输入到当前的输入框（焦点不离开输入框）；回车作为实体键盘的回车键交给应用（扫码与快捷键的同一路径）
	/// </summary>
	private async Task OnKey(string key)
	{
		switch (key)
		{
			case "回车":
				await DALLALIN.RENRIRA.AndroidBusiness.Utils.AndroidKeyboardHelper.SetKey(Android.Views.Keycode.Enter);
				break;
			case "←":
				// Backspace is sent to the script as the "\b" character.
				await JS.InvokeVoidAsync("keyboardInput", "\b");
				break;
			case "ABC":
			case "123":
				// From Number this switches to Letter; from any other layout, Letter or None, it
				// switches to Number.
				CurrentKeyboardType = CurrentKeyboardType == KeyboardType.Number ? KeyboardType.Letter : KeyboardType.Number;
				break;
			default:
				await JS.InvokeVoidAsync("keyboardInput", key);
				break;
		}
	}
}

