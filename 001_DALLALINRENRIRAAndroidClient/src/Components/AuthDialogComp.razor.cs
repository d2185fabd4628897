using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System.Collections.Generic;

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
    /// <summary>
    /// Starts false, so the password keyboard is hidden when the dialog first opens.
    /// </summary>
    private bool showPasswordKeyboard = false;
    /// <summary>
    /// Readonly fixes the list instance for the component's lifetime. Entries can change, but the
    /// list itself is never replaced.
    /// </summary>
    private readonly List<string> authCodeList = new List<string>();

    /// <summary>
    /// Filled through the component reference after rendering, so it is null before the first
    /// render finishes.
    /// </summary>
    private BootstrapInput<string> txtPwd;
}
