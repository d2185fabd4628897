using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;

using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/setting-hotkey")]
    public class HotkeySetting : BasePage
    {
        [Inject]
        private BusinessDataService businessDataService { get; set; }

        /// <summary>
        /// The cashier and settle hotkeys are kept in separate lists.
        /// </summary>
        List<HookKeyItem> cashierHookKeyItems = new List<HookKeyItem>();

        List<HookKeyItem> settleHookKeyItems = new List<HookKeyItem>();

        /// <summary>
        /// This starts as string.Empty, not null.
        /// </summary>
        string selectedItemId = string.Empty;
    }

}
