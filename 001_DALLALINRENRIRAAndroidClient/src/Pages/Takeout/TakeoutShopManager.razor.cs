using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Takeout
{
    /// <summary>
    /// 店铺信息
    /// </summary>
    public partial class TakeoutShopManager : BaseComponent
    {
        /// <summary>
        /// 出餐时间
        /// </summary>
        private string servingTime { get; set; } = "";
        /// <summary>
        /// 自动验证
        /// </summary>
        private bool autoConfirm { get; set; } = false;
        /// <summary>
        /// 营业状态
        /// </summary>
        private int mallBusinessFlag { get; set; } = 0;
        /// <summary>
        /// 营业状态
        /// </summary>
        private int mallStoreFlag { get; set; } = 0;
        /// <summary>
        /// BasePage does all of the initialization. servingTime starts empty, autoConfirm starts
        /// false, and both flags start at 0.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // This component adds no startup steps of its own beyond the base call.
            await base.OnInitializedAsync();
        }
    }
}
