/*
 * Shift handover dialog. Initialization creates one OverShiftBusiness, reads its blind-amount flag
 * and loads the shift data through it. Submit reuses that same business object to close the shift
 * with the memo and counted amount, prints the returned ticket, and passes it to the upload job
 * before closing with Yes. A print failure is reported but does not stop the upload or the close.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Tasks;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System.Net.Http.Json;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Dialogs;

public partial class ShiftOverDialog : BaseDialog<DialogResult>
{
    /// <summary>
    /// isLoading and isShifting are kept separate so loading and the handover can be tracked
    /// independently.
    /// </summary>
    private bool isLoading;
    private string? memo;
    /// <summary>
    /// Decimal keeps cash amounts exact to the cent without binary rounding.
    /// </summary>
    private decimal amount;
    private bool isShifting;
    private bool input_amount_for_shift_blind;
    /// <summary>
    /// 本次交班的业务（统计与交班用同一个）
    /// </summary>
    private OverShiftBusiness business;
    /// <summary>
    /// 交班数据
    /// </summary>
    private ShiftOverDataVModel data;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        isLoading = true;
        business = new OverShiftBusiness();
        input_amount_for_shift_blind = business.ShiftBlindFlag;
        data = await Invoke(() => business.GetShiftOverData());
        isLoading = false;
    }

    /// <summary>
    /// 交班：保存交班单，打印，上传服务端，完成后关闭（调用方退出登录）
    /// </summary>
    public override async Task Submit()
    {
        // isShifting blocks a second submit while one is running; missing data or a null Shift
        // means there is nothing to hand over.
        if (isShifting || data?.Shift == null)
        {
            return;
        }
        isShifting = true;
        var ticket = await InvokeInLoading(() => business.OverShift(memo, amount), "正在交班...");
        // A null ticket means the handover did not complete, so isShifting is cleared to let the
        // user try again.
        if (ticket == null)
        {
            isShifting = false;
            return;
        }
        try
        {
            await PrintHelper.PrintShiftTicket("交班单", ticket);
        }
        catch (Exception ex)
        {
            await AlertDialog.ShowErrorMessage($"交班单打印失败：{ex.Message}");
        }
        BusinessConsts.UploadData4ShiftOverTicket = true;
        // Uses the job already registered with JobManager, or a new instance when none of that
        // type exists.
        var uploadJob = JobManager.GetJob(typeof(LowerLevelUploadJob)) as LowerLevelUploadJob ?? new LowerLevelUploadJob();
        await uploadJob.DoUploadShiftOver(ticket);
        await Close(DialogResult.Yes);
    }
}
