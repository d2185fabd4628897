using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Caching.Memory;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System.Collections.Generic;
namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/menusetting")]
    public class MenuSetting : BasePage
    {
        #region
        /// <summary>
        /// The module list starts empty.
        /// </summary>
        private List<Module> _modules = new List<Module>();

        string selectedId = "";

        /// <summary>
        /// This starts true, so the page begins in the loading state.
        /// </summary>
        private bool isLoading = true;
        #endregion
    }
}
