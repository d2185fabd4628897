/*
 * Member type picker field keyed by the string no rather than a numeric id: it shows the name,
 * stores no, loads a member type by no, and opens SelectMemberTypeOverlayPage to change it. Unlike
 * the id-based pickers, it also supplies a default-item source,
 * BaseDataService.GetFirstMemberTypeCache, which is set during initialization.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member
{
    public class FieldSelectMemberTypeComp : FieldSelectComp<MemberTypeVModel, string>
    {
        #region 服务
        [Inject] private BaseDataService BaseDataService { get; set; } = null!;
        #endregion

        #region 构造函数

        public FieldSelectMemberTypeComp()
        {
            OnGetText = item => item?.name ?? string.Empty;
            // A null item maps to an empty string, which GetData treats as nothing selected.
            OnGetValue = item => item?.no ?? string.Empty;
            OnGetData = GetData;
            OnChangeItem = ChangeItem;
        }
        #endregion

        protected override Task OnInitializedAsync()
        {
            // This is set here and not in the constructor because injected properties such as
            // BaseDataService are filled in only after construction. It is assigned before the
            // base initialization runs.
            OnGetDefData = BaseDataService.GetFirstMemberTypeCache;

            return base.OnInitializedAsync();
        }

        #region 数据
        private async Task<MemberTypeVModel?> GetData(string no)
        {
            // A null or empty no returns null without a service request.
            if (no.IsNullOrEmpty())
            {
                return null;
            }
            var request = new BaseDataRequest()
            {
                no = no,
            };
            return (await BaseDataService.MemberTypeList(request)).FirstOrDefault();
        }
        #endregion

        #region 事件
        private async Task<MemberTypeVModel?> ChangeItem(MemberTypeVModel? oldItem)
        {
            return await OverlayCompService.ShowPageAsync<SelectMemberTypeOverlayPage, MemberTypeVModel>(new()
            {
                { "SelectedItem",  oldItem},
                { "Required",  Required}
            });
        }
        #endregion
    }
}
