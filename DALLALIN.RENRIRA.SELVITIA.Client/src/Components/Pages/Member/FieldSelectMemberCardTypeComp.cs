/*
 * Member card type picker field: it shows a card type's name, stores its long id, and loads a card
 * type from an id through BaseDataService. It opens SelectMemberCardTypeOverlayPage so the user
 * can choose another card type. The constructor hands these steps to the FieldSelectComp base as
 * delegates.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.FieldSelect;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using System.ComponentModel.DataAnnotations;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member
{
    public class FieldSelectMemberCardTypeComp : FieldSelectComp<MemberCardTypeVModel, long>
    {
        #region 参数
        /// <summary>
        /// These ids are passed to the overlay under the ExceptIds key and are not read anywhere
        /// else in this class.
        /// </summary>
        [Parameter] public List<long> ExceptIds { get; set; }
        #endregion

        #region 服务
        [Inject] private BaseDataService BaseDataService { get; set; } = null!;
        #endregion

        #region 构造函数

        public FieldSelectMemberCardTypeComp()
        {
            OnGetText = item => item?.name ?? string.Empty;
            // A null item maps to 0, the same value GetData treats as "nothing selected".
            OnGetValue = item => item?.id ?? 0;
            OnGetData = GetData;
            OnChangeItem = ChangeItem;
        }
        #endregion

        #region 数据
        private async Task<MemberCardTypeVModel?> GetData(long id)
        {
            // Id 0 means no card type is chosen, so null is returned without calling the service.
            if (id == 0)
            {
                return null;
            }
            var request = new BaseDataRequest()
            {
                id = id,
            };

            return (await BaseDataService.MemberCardTypeList(request)).FirstOrDefault();
        }
        #endregion

        #region 事件
        private async Task<MemberCardTypeVModel?> ChangeItem(MemberCardTypeVModel? oldItem)
        {
            // The overlay receives the current item, the Required flag and the excluded ids, and
            // its returned item becomes the result.
            return await OverlayCompService.ShowPageAsync<SelectMemberCardTypeOverlayPage, MemberCardTypeVModel>(new()
            {
                { "SelectedItem",  oldItem},
                { "Required",  Required},
                { "ExceptIds",  ExceptIds}
            });
        }
        #endregion
    }
}
