/*
 * Product picker that shows the products passed in productExts and hands the picked one to
 * OnAcceptClick before closing with Yes.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class SelectSearchProductForm : BaseDialog<DialogResult>
    {
        [Parameter] public List<ProductExt> productExts { get; set; }

        EventCallback<TransparentEventArgs> OnAcceptClickEvent; [Parameter] public EventCallback<TransparentEventArgs> OnAcceptClick { get => OnAcceptClickEvent; set => OnAcceptClickEvent = value; }

        /// <summary>
        /// 选择一个商品
        /// </summary>
        private async Task Accept(ProductExt product)
        {
            // The callback runs before Close, so the caller gets the product while the dialog is
            // still open.
            await OnAcceptClickEvent.InvokeAsync(new TransparentEventArgs(this, product));
            await Close(DialogResult.Yes);
        }
    }
}
