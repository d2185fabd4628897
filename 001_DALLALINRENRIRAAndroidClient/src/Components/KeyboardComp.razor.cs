using BootstrapBlazor.Components;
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
}
