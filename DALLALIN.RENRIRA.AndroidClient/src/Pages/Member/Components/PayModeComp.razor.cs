/*
 * Shows payment modes for choosing one and reports the choice through a two-way binding pair. When
 * IsMergeScanPay is on, modes whose No is in MergePayModeNos are left out of the list shown.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Member.Components;
public partial class PayModeComp : BaseComponent
{
    private List<string>? ImagePayModeCodes = new List<string> { "003", "004", "005" };
    private List<string>? MergePayModeNos = new List<string> { "0", "5", "6", "8", "9" };

    private List<PayMode>? payModesForDisplay;
    [Parameter]
    public string? style { get; set; }

    [Parameter]
    public List<PayMode>? PayModes { get; set; }
    [Parameter]
    public bool IsMergeScanPay { get; set; } = false;

    [Parameter]
    public PayMode? SelectedMode { get; set; }

    [Parameter]
    public EventCallback<PayMode> SelectedModeChanged { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// 显示的付款方式：合并扫码时，合并的那几种不单独显示
    /// </summary>
    protected override void OnParametersSet()
    {
        // Rebuilt on each parameter update. Without merging, the PayModes list is shown as is, and
        // a null PayModes gives null.
        payModesForDisplay = IsMergeScanPay ? PayModes?.Where(x => !MergePayModeNos!.Contains(x.No)).ToList() : PayModes;
    }

    private async Task Select(PayMode mode)
    {
        // Stores the choice locally, then raises SelectedModeChanged so a bound parent gets it
        // too.
        SelectedMode = mode;
        await SelectedModeChanged.InvokeAsync(mode);
    }
}
