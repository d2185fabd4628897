using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System;
using System.Collections.Generic;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    [Route("/storeProducts")]
    public class StoreProducts : BasePage
    {
        #region

        [Inject]
        private NavigationManager navigationManager { get; set; }

        [Inject]
        private BusinessDataService BusinessDataService { get; set; }

        List<SelectedItem> productBrands = new List<SelectedItem>();

        List<TreeViewItem<TreeData>> productCategory = new List<TreeViewItem<TreeData>>();

        List<SelectedItem> supplier = new List<SelectedItem>();

        List<ProductExt> listData = new List<ProductExt>();
        string keyword = "";
        String selectBrandId = "";
        String selectSupplierId = "";
        
        /// <summary>
        /// The category starts as a TreeData wrapping a new node, not null.
        /// </summary>
        TreeData category = new TreeData(new CategoryTreeNodeModel());

        /// <summary>
        /// Paging starts on page 1 with 10 rows each, so page 3 covers rows 21 to 30.
        /// </summary>
        int pageSize = 10;
        int pageIndex = 1;

        List<SelectedItem> productStatus = new List<SelectedItem>();

        /// <summary>
        /// The status filter starts as the text "-1".
        /// </summary>
        String selectStatus = "-1";

        bool hideOtherPrice = false;

        bool hideVipOrice = false;
        /// <summary>
        /// The page count starts at 0 until results arrive.
        /// </summary>
        int pageCount = 0;
        /// <summary>
        /// This starts true, so the page begins in the loading state.
        /// </summary>
        bool isLoading = true;

        #endregion
    }
}
