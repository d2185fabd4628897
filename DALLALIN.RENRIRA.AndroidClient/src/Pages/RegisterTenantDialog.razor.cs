/*
 * Shows a registration QR code and polls for the tenant registration result until the dialog
 * closes. After the first render it fetches the QR content, closes the dialog if nothing comes
 * back, and otherwise queries CommonApi every two seconds, closing with the tenant once that
 * tenant has a tenantCode.
 */
using DALLALIN.RENRIRA.AndroidClient.Shared;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Platforms.Android;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;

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

    /// <summary>
    /// 二维码图片（SVG）
    /// </summary>
    private string QrSvg => new ZXing.BarcodeWriterSvg
    {
        Format = ZXing.BarcodeFormat.QR_CODE,
        Options = new ZXing.QrCode.QrCodeEncodingOptions { Width = 240, Height = 240, Margin = 1, CharacterSet = "UTF-8" }
    }.Write(qrUrl).Content;

    /// <summary>
    /// 取注册二维码，然后每2秒查一次注册结果，注册完成时交回商户号与门店编码
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        await base.OnAfterRenderAsync(firstRender);
        // Only the first render starts the fetch and polling, so later re-renders never start a
        // second loop.
        if (!firstRender)
        {
            return;
        }
        qrUrl = await Invoke(() => new CommonApi().GetCreateTenantQrCode());
        if (string.IsNullOrEmpty(qrUrl))
        {
            await Close();
            return;
        }
        // qrUrl is set after rendering has finished, so the component has to render again for
        // QrSvg to show the code.
        StateHasChanged();
        while (!CloseTask.Task.IsCompleted)
        {
            // Waits for whichever comes first, the two-second delay or the dialog closing, so a
            // close ends the loop without waiting out the delay.
            await Task.WhenAny(Task.Delay(2000), CloseTask.Task);
            if (CloseTask.Task.IsCompleted)
            {
                break;
            }
            try
            {
                tenant = await new CommonApi().GetRegisterTenant();
            }
            catch (Exception ex)
            {
                // A failed query is only logged, and the loop keeps polling.
                LogUtil.Error(ex, "查询商户注册结果异常");
            }
            // An empty or missing tenantCode means registration is not finished, so polling
            // continues.
            if (!string.IsNullOrEmpty(tenant?.tenantCode))
            {
                await Close(tenant);
            }
        }
    }
}
