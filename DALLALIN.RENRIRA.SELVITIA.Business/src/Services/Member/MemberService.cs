/*
 * Serves member and member-card operations. Most methods forward to MemberApi; a few add guards
 * first. The recharge-scheme query converts the API response into display rows through
 * ConvertSchemeDetailVModel. That method flattens each scheme detail into one
 * MemberRechargeSchemeDetailVModel, computing gift amount and gift points from flags and
 * deserializing the JSON-encoded gift package and coupons. Two Set/GetAndRemove pairs pass member
 * data between pages through DataCache under fixed keys, so each setter must run before the page
 * that reads its key.
 */
using Newtonsoft.Json;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Business.APIs.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;

namespace DALLALIN.RENRIRA.SELVITIA.Business.Services.Member
{
    public class MemberService : BaseService
    {
        /// <summary>
        /// The injected API behind every remote call in this class.
        /// </summary>
        readonly MemberApi _api;

        public MemberService(MemberApi api)
        {
            _api = api;
        }

        /// <summary>
        /// 会员卡配置
        /// </summary>
        /// <returns></returns>
        public async Task<MemberSettingVModel> MemberSetting()
        {
            return await _api.MemberSetting();
        }

        /// <summary>
        /// 根据条件查询会员
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<PageData<MemberExtendVModel>> MemberQuery(MemberQueryRequest request)
        {
            return await _api.MemberQuery(request);
        }

        /// <summary>
        /// 根据手机号获取会员信息
        /// </summary>
        /// <param name="mobile"></param>
        /// <returns></returns>
        public async Task<MemberFullVModel> FullMemberGetByMobile(string mobile)
        {
            // The mobile number must contain a non-whitespace character; null, empty and blank
            // strings all trip the guard.
            ThrowMsgExIF(string.IsNullOrWhiteSpace(mobile), "手机号不能为空");

            return await _api.FullMemberGetByMobile(mobile);
        }

        /// <summary>
        /// 根据会员id获取会员信息
        /// </summary>
        /// <param name="memberId"></param>
        /// <param name="cardId">不传使用默认的会员卡</param>
        /// <returns></returns>
        public async Task<MemberFullVModel> FullMemberGetByMemberId(long memberId, long cardId = 0)
        {
            // memberId must be positive. cardId 0 is passed through as is, and the parameter doc
            // says 0 means the default card.
            ThrowMsgExIF(memberId <= 0, "会员id不能为空");

            return await _api.FullMemberGetByMemberId(memberId, cardId);
        }

        /// <summary>
        /// 根据会员获取会员卡列表
        /// </summary>
        /// <param name="memberId"></param>
        /// <returns></returns>
        public async Task<List<MemberCardExtendVModel>> CardListByMemberId(long memberId)
        {
            // A non-positive id returns an empty list without calling the API, whereas
            // FullMemberGetByMemberId guards instead of returning.
            if (memberId <= 0L)
            {
                return [];
            }

            return await _api.CardListByMemberId(memberId);
        }

        /// <summary>
        /// 开通会员
        /// </summary>
        /// <param name="member"></param>
        /// <param name="card"></param>
        /// <param name="tags"></param>
        /// <returns></returns>
        public async Task<MemberFullVModel> MemberOpen(MemberVModel member, MemberCardVModel card, List<MemberTagVModel> tags)
        {
            // No guards: member, card and tags reach the API as given, and the API's full member
            // is returned.
            return await _api.MemberOpen(member, card, tags);
        }

        /// <summary>
        /// 开通新卡
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        public async Task<MemberFullVModel> OpenNewCard(MemberCardVModel card)
        {
            return await _api.OpenNewCard(card);
        }

        /// <summary>
        /// 修改会员信息
        /// </summary>
        /// <param name="member"></param>
        /// <param name="cardNo">会员卡号，需要更新券的时候传入</param>
        /// <param name="tags"></param>
        /// <returns></returns>
        public async Task MemberUpdate(MemberVModel member, string cardNo, List<MemberTagVModel> tags)
        {
            // cardNo is passed through unchanged; its parameter doc limits it to cases where
            // coupons are updated.
            await _api.MemberUpdate(member, cardNo, tags);
        }

        /// <summary>
        /// 会员卡管理
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task MemberCardManage(MemberCardManageReqeust request)
        {
            await _api.MemberCardManage(request);
        }

        /// <summary>
        /// 会员卡退卡信息
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns></returns>
        public async Task<MemberCardRefundInfoResponse> MemberCardRefundInfoGet(long cardId)
        {
            return await _api.MemberCardRefundInfoGet(cardId);
        }

        /// <summary>
        /// 会员卡退卡
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<MemberCardRefundResponse> MemberCardRefund(MemberCardRefundRequest request)
        {
            return await _api.MemberCardRefund(request);
        }

        /// <summary>
        /// 换卡
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<MemberCardExtendVModel> MemberCardExchange(MemberCardExchangeRequest request)
        {
            return await _api.MemberCardExchange(request);
        }

        /// <summary>
        /// 积分调整
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<MemberPointAdjustResponse> MemberPointAdjust(MemberPointAdjustRequest request)
        {
            return await _api.MemberPointAdjust(request);
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="memberId"></param>
        /// <param name="oldPassword"></param>
        /// <param name="newPassword"></param>
        /// <returns></returns>
        public async Task MemberUpdatePassword(long memberId, string oldPassword, string newPassword)
        {
            await _api.MemberUpdatePassword(memberId, oldPassword, newPassword);
        }

        /// <summary>
        /// 根据会员卡号查询会员卡充值优惠方案
        /// </summary>
        /// <param name="cardNo"></param>
        /// <returns></returns>
        public async Task<List<MemberRechargeSchemeDetailVModel>> MemberCardRechargeSchemeQuery(string cardNo)
        {
            // cardNo is not checked before the call. The response is converted here, so callers
            // receive a list, empty when the response or its detail list is missing.
            MemberCardRechargeSchemeResponse result = await _api.MemberCardRechargeSchemeQuery(cardNo);
            return ConvertSchemeDetailVModel(result);
        }

        /// <summary>
        /// 接口响应模型转换为视图模型
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        private List<MemberRechargeSchemeDetailVModel> ConvertSchemeDetailVModel(MemberCardRechargeSchemeResponse response)
        {
            // A null response and an empty detailList both yield an empty list rather than null.
            if (response == null)
            {
                return [];
            }

            if (response.detailList.IsNullOrEmpty())
            {
                return [];
            }

            List<MemberRechargeSchemeDetailVModel> list = [];
            foreach (MemberCardRechargeSchemeDetailResponse d in response.detailList)
            {
                MemberRechargeSchemeDetailVModel m = new MemberRechargeSchemeDetailVModel();
                // schemeId is the parent scheme's id on every row, and rechargeAmount is the
                // tier's startAmount.
                m.schemeId = response.id;
                m.rechargeAmount = d.startAmount;
                // The gift amount is used only when giftAmountFlag is 1; any other flag value
                // gives 0.
                m.giftAmount = d.giftAmountFlag == 1 ? d.giftAmountValue.ToFixed(2) : 0;
                // giftPoint stays at its default unless giftPointFlag is 1. Type 0 takes
                // giftPointValue as a fixed number of points. Type 1 treats it as a percentage of
                // startAmount: startAmount 500 with giftPointValue 10 gives 500 * 10 / 100 = 50.
                // Any other type gives 0.
                if (d.giftPointFlag == 1)
                {
                    m.giftPoint = d.giftPointType switch
                    {
                        0 => d.giftPointValue.ToFixed(2),
                        1 => (d.startAmount * d.giftPointValue / 100).ToFixed(2),
                        _ => 0
                    };
                }
                // lpContent holds a JSON object. After deserialization, lpNum is copied onto the
                // result from the detail row; that copy is skipped when deserialization returns
                // null.
                if (d.giftLpFlag == 1 && !d.lpContent.IsNullOrEmpty())
                {
                    m.lp = JsonConvert.DeserializeObject<MemberRechargeGiftLP>(d.lpContent);
                    if (m.lp != null)
                    {
                        m.lp.lpNum = d.lpNum;
                    }
                }
                // coupons becomes an empty list when the flag is not 1 or the description is
                // empty. Otherwise it holds whatever the JSON array deserializes to.
                if (d.giftCouponFlag == 1 && !d.giftCouponDesc.IsNullOrEmpty())
                {
                    m.coupons = JsonConvert.DeserializeObject<List<MemberRechargeGiftCoupon>>(d.giftCouponDesc);
                }
                else
                {
                    m.coupons = [];
                }

                list.Add(m);
            }
            return list;
        }

        /// <summary>
        /// 会员卡充值
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<MemberFullVModel> MemberCardRecharge(MemberCardRechargeRequest request)
        {
            return await _api.MemberCardRecharge(request);
        }

        /// <summary>
        /// 设置权益权利所需的会员&会员卡到缓存，在页面跳转后可获取
        /// </summary>
        /// <param name="member"></param>
        /// <param name="card"></param>
        /// <param name="tags"></param>
        public void SetSelectMemberCardCache(MemberExtendVModel member, MemberCardExtendVModel card, List<MemberTagVModel> tags)
        {
            // Stored under the key "SelectMemberCard", which GetAndRemoveSelectMemberCardCache
            // must also use. Member, card and tags travel together in one SelectMemberCardVModel.
            DataCache.Set("SelectMemberCard", new SelectMemberCardVModel
            {
                Member = member,
                Card = card,
                Tags = tags
            }, 60, true);
        }

        /// <summary>
        /// 获取并移除权益权利所需的会员&会员卡
        /// </summary>
        /// <returns></returns>
        public SelectMemberCardVModel GetAndRemoveSelectMemberCardCache()
        {
            // Reads the same key that SetSelectMemberCardCache writes; the value comes back from
            // DataCache as returned.
            SelectMemberCardVModel m = DataCache.GetAndRemove<SelectMemberCardVModel>("SelectMemberCard");
            return m;
        }

        /// <summary>
        /// 设置开卡会员信息到缓存
        /// </summary>
        /// <param name="fullMember"></param>
        public void SetMemberCardOpenCache(MemberFullVModel fullMember)
        {
            // The key "MemberCardOpen" pairs with GetAndRemoveMemberCardOpenCache, and the full
            // member is stored as given.
            DataCache.Set("MemberCardOpen", fullMember, 60, true);
        }

        /// <summary>
        /// 获取开卡会员信息
        /// </summary>
        /// <returns></returns>
        public MemberFullVModel GetAndRemoveMemberCardOpenCache()
        {
            // Must read the same key that SetMemberCardOpenCache writes.
            MemberFullVModel m = DataCache.GetAndRemove<MemberFullVModel>("MemberCardOpen");
            return m;
        }
    }
}
