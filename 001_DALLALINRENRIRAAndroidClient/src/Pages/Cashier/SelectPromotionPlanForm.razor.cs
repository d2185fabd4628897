using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;

using DALLALIN.RENRIRA.AndroidModel.DataModels;
using Microsoft.AspNetCore.Components;

using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class SelectPromotionPlanForm : BaseDialog<DialogResult>
    {
        [Parameter]
        public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }

        /// <summary>
        /// Starts null; it holds nothing until it is assigned.
        /// </summary>
        private List<PromotionOrderGroup> _dataSource = null;

        [Parameter]
        public List<PromotionOrderGroup> promotionOrderGroupList { get; set; }
        protected override bool EnabledShortcutKey => true;
        /// <summary>
        /// Starts as an empty group rather than null.
        /// </summary>
        private PromotionOrderGroup promotionOrderGroup = new();
        /// <summary>
        /// Starts null, unlike promotionOrderGroup above.
        /// </summary>
        private List<PromotionOrderGroup> selectPromotionOrderGroups = null;
        private string chooseKey;
        /// <summary>
        /// Starts empty. Add throws on a duplicate key, while the indexer overwrites it.
        /// </summary>
        private Dictionary<string, string> promotionDic = new();
     
    }
   
}
