/*
 * Gets a worker's authorization for a business operation. The static Authorize turns the module
 * key into a permission code. If the logged-in cashier already holds that code, it builds the
 * result from that worker and shows no dialog. Otherwise it opens this dialog, passing the key,
 * code and expected amounts as parameters. Submit then logs in with the typed worker number and
 * password, and closes with that worker's identity only when their permission list contains every
 * code in authCodeList. OnInitialized fills authCodeList from PermissionCode.
 */
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System.Collections.Generic;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidClient.Common;
using Size = BootstrapBlazor.Components.Size;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

/// <summary>
/// 授权弹窗
/// </summary>
public partial class AuthDialogComp: BaseDialog<AuthVModel>
{
    /// <summary>
    /// 业务编码
    /// </summary>
    [Parameter]
    public ModuleKeyCode KeyCode { get; set; }

    /// <summary>
    /// 权限编码
    /// </summary>
    [Parameter]
    public string PermissionCode { get; set; }

    /// <summary>
    /// 预期折扣
    /// </summary>
    [Parameter]
    public decimal ExpectDiscountRate { get; set; }

    /// <summary>
    /// 预期抹零
    /// </summary>
    [Parameter]
    public decimal ExpectFreeAmount { get; set; }

    private string workerNo;
    private string password;
    private string Value { get; set; }
    private bool showPasswordKeyboard = false;
    /// <summary>
    /// Codes the authorizer must all hold; after initialization it contains only PermissionCode.
    /// </summary>
    private readonly List<string> authCodeList = new List<string>();

    private BootstrapInput<string> txtPwd;

    protected override void OnInitialized()
    {
        // Parameters are already set when OnInitialized runs, so PermissionCode here is the value
        // supplied through the dialog parameters.
        authCodeList.Add(PermissionCode);
        base.OnInitialized();
    }

    /// <summary>
    /// 授权：授权人以工号、密码登录验证，并须有该业务的权限
    /// </summary>
    public override async Task Submit()
    {
        // The worker number is checked with the whitespace rule because it is trimmed before
        // login. The password only has to be non-empty, so a password of spaces is sent exactly as
        // typed.
        if (string.IsNullOrWhiteSpace(workerNo) || string.IsNullOrEmpty(password))
        {
            await AlertDialog.ShowErrorMessage("请输入授权人的工号和密码");
            return;
        }
        var result = await InvokeInLoading(() => new CommonApi().Login(new { WorkerNo = workerNo.Trim(), Password = password }), "正在验证...");
        // A null result ends Submit with no message and leaves the dialog open.
        if (result == null)
        {
            return;
        }
        // Item1 is a status code where 0 means success; for any other value, Item2 is shown as the
        // error text.
        if (result.Item1 != 0)
        {
            await AlertDialog.ShowErrorMessage(result.Item2);
            return;
        }
        var worker = result.Item3;
        // Rejects a missing worker, a null permission list, or any required code absent from the
        // list. worker?.Name keeps the message from throwing when worker is null.
        if (worker?.Permission == null || !authCodeList.All(x => worker.Permission.Contains(x)))
        {
            await AlertDialog.ShowErrorMessage($"[{worker?.Name}]没有此操作的权限");
            return;
        }
        // The returned model carries the authorizer's identity together with the requested key and
        // permission code.
        await Close(new AuthVModel() { WorkerId = worker.Id, WorkerNo = worker.No, WorkerName = worker.Name, KeyCode = KeyCode, PermissionCode = PermissionCode });
    }

    /// <summary>
    /// 需要授权时弹出授权窗：当前收银员有权限时不弹窗，返回以他为授权人的结果；取消授权返回null
    /// </summary>
    public static async Task<AuthVModel> Authorize(AlertDialog alertDialog, ModuleKeyCode keyCode, decimal expectDiscountRate = 0m, decimal expectFreeAmount = 0m)
    {
        var permissionCode = PermissionUtils.GetModulePermission(keyCode);
        // When the cashier already holds the permission, no dialog is shown and the cashier
        // becomes the authorizer.
        if (BusinessConsts.HasPermission(permissionCode))
        {
            var worker = BusinessConsts.Worker;
            return new AuthVModel() { WorkerId = worker.Id, WorkerNo = worker.No, WorkerName = worker.Name, KeyCode = keyCode, PermissionCode = permissionCode };
        }
        // Keys use nameof so they match the [Parameter] property names of this component.
        return await alertDialog.ShowDialog<AuthDialogComp, AuthVModel>(new DialogCompOption()
        {
            Title = "授权",
            Size = Size.Small,
            ComponentParamters = new Dictionary<string, object>()
            {
                { nameof(KeyCode), keyCode },
                { nameof(PermissionCode), permissionCode },
                { nameof(ExpectDiscountRate), expectDiscountRate },
                { nameof(ExpectFreeAmount), expectFreeAmount },
            }
        });
    }
}

