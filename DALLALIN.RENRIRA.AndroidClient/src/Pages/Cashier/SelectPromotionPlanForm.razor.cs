/*
 * Dialog that lists promotion groups for the order and lets the cashier tick which ones apply.
 * Groups not yet cancelled start ticked. Toggle flips a group in the ticked list, and Submit marks
 * every unticked group cancelled before passing the whole list back and closing.
 */
using DALLALIN.RENRIRA.AndroidCommon;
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

        private List<PromotionOrderGroup> _dataSource = null;

        [Parameter]
        public List<PromotionOrderGroup> promotionOrderGroupList { get; set; }
        protected override bool EnabledShortcutKey => true;
        private PromotionOrderGroup promotionOrderGroup = new();
        private List<PromotionOrderGroup> selectPromotionOrderGroups = null;
        private string chooseKey;
        private Dictionary<string, string> promotionDic = new();

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // A null parameter becomes an empty list, so the FindAll and ForEach calls below still
            // work.
            _dataSource = promotionOrderGroupList ?? new List<PromotionOrderGroup>();
            selectPromotionOrderGroups = _dataSource.FindAll(x => !x.Cancelled);
            // Display text is the name plus the discount to two decimals, so a discount of 5 shows
            // 5.00. A null id is stored under the empty string, and a repeated id keeps the last
            // group's text.
            _dataSource.ForEach(x => promotionDic[x.PromotionId ?? string.Empty] = $"{x.Name}（优惠{x.DiscountAmount:0.00}）");
            promotionOrderGroup = _dataSource.FirstOrDefault() ?? new PromotionOrderGroup();
        }

        /// <summary>
        /// 选中或不选一个方案
        /// </summary>
        private void Toggle(PromotionOrderGroup group)
        {
            promotionOrderGroup = group;
            // Remove returns false when the group was not ticked, so it is added instead.
            if (!selectPromotionOrderGroups.Remove(group))
            {
                selectPromotionOrderGroups.Add(group);
            }
        }

        /// <summary>
        /// 确认：没有选中的方案在本单取消
        /// </summary>
        public override async Task Submit()
        {
            _dataSource.ForEach(x => x.Cancelled = !selectPromotionOrderGroups.Contains(x));
            await OnAcceptClick.InvokeAsync(new TransparentEventArgs(this, _dataSource));
            await Close(DialogResult.Yes);
        }
    }
}
