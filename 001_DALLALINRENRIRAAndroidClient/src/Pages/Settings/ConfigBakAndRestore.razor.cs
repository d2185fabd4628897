using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-bakandrestore")]
    public class ConfigBakAndRestore : BasePage
    {
        #region Fields
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
        /// <summary>
        /// All three backup sections start included.
        /// </summary>
        bool baseSetting = true;
        bool cashSetting = true;
        bool printSetting = true;
        string bakFileName = "";
        /// <summary>
        /// The store filter starts as the literal "ALL".
        /// </summary>
        string searchStoreId = "ALL";
        List<BakPosLocalSettingResponse> listBaks = new List<BakPosLocalSettingResponse>();
        List<BakPosLocalSettingResponse> listCurrentPosBaks = new List<BakPosLocalSettingResponse>();
        List<SelectedItem> stores = new List<SelectedItem>();
        /// <summary>
        /// These selections start as empty objects rather than null, so their members can be read
        /// before anything is picked.
        /// </summary>
        BakPosLocalSettingResponse restoreSelected = new BakPosLocalSettingResponse();
        BakPosLocalSettingResponse currentPosBakSelected = new BakPosLocalSettingResponse();
        /// <summary>
        /// This is a compile-time constant; joined with "x" it gives "ANDROID|x".
        /// </summary>
        const string ANDROID_FLAG = "ANDROID|";
        #endregion
    }
}
