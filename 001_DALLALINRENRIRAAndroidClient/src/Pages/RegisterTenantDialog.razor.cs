using DALLALIN.RENRIRA.AndroidClient.Shared;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using BootstrapBlazor.Components;

namespace DALLALIN.RENRIRA.AndroidClient.Pages;

public partial class RegisterTenantDialog : BaseDialog<RegisterTenantVModel>
{
    /// <summary>
    /// Holds the QR code content used to register a tenant.
    /// </summary>
    private string qrUrl;
    /// <summary>
    /// Shares the dialog's model type, RegisterTenantVModel.
    /// </summary>
    private RegisterTenantVModel tenant;
}
