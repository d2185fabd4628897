/*
 * Member level picker field: it shows a level's name, stores its long id, looks a level up by id
 * through BaseDataService, and lets the user pick another in SelectMemberLevelOverlayPage. The
 * constructor passes these steps to the FieldSelectComp base as delegates, and the overlay
 * receives the current item and the Required flag.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using System.ComponentModel.DataAnnotations;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member
{
    public class FieldSelectMemberLevelComp : FieldSelectComp<MemberLevelVModel, long>
    {
        #region 服务
        [Inject] private BaseDataService BaseDataService { get; set; } = null!;
        #endregion

        #region 构造函数

        public FieldSelectMemberLevelComp()
        {
            OnGetText = item => item?.name ?? string.Empty;
            // A null item yields 0, which GetData maps back to null without sending a request.
            OnGetValue = item => item?.id ?? 0;
            OnGetData = GetData;
            OnChangeItem = ChangeItem;
        }
        #endregion

        #region 数据
        private async Task<MemberLevelVModel?> GetData(long id)
        {
            if (id == 0)
            {
                return null;
            }
            var request = new BaseDataRequest()
            {
                id = id,
            };
            // The first entry of the returned list is used, or null when the list is empty.
            return (await BaseDataService.MemberLevelList(request)).FirstOrDefault();
        }
        #endregion

        #region 事件
        private async Task<MemberLevelVModel?> ChangeItem(MemberLevelVModel? oldItem)
        {
            return await OverlayCompService.ShowPageAsync<SelectMemberLevelOverlayPage, MemberLevelVModel>(new()
            {
                { "SelectedItem",  oldItem},
                { "Required",  Required}
            });
        }
        #endregion
    }
}
