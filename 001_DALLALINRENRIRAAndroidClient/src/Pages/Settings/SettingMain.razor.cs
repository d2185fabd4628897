using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-index")]
    public class SettingMain : BasePage
    {
        /// <summary>
        /// The value comes from an ancestor CascadingValue of type bool; without one it stays
        /// false.
        /// </summary>
        [CascadingParameter]
        protected bool IsNewVersion { get; set; }

        bool isUpgradeChecking = false;

        string adImg = "";
        /// <summary>
        /// The image width and height both start at zero.
        /// </summary>
        int adImgWidth = 0;
        int adImgHeight = 0;
    }

}
