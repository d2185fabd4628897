/*
 * Groups member and member-card operations as calls to the inherited Post, each naming a dotted
 * operation and supplying a request. Some methods forward a prepared request type unchanged,
 * others build an anonymous object from their arguments, and member.setting is sent with no
 * request at all. Mobile and id lookups, opening, new cards and recharge all return a
 * MemberFullVModel, while update, card management and password change return nothing. The class
 * holds no fields, so calls are independent of one another.
 */
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;
using System.Threading.Tasks;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs.Member;

public class MemberApi : BaseApi
{
    /// <summary>
    /// 获取会员设置
    /// </summary>
    public async Task<MemberSettingVModel> MemberSetting()
    {
        // Only the operation name is passed, so the overload without a request object is used.
        return await Post<MemberSettingVModel>("member.setting");
    }

    public async Task<PageData<MemberExtendVModel>> MemberQuery(MemberQueryRequest request)
    {
        return await Post<PageData<MemberExtendVModel>>("member.query", request);
    }

    public async Task<MemberFullVModel> FullMemberGetByMobile(string mobile)
    {
        var request = new { mobile };
        return await Post<MemberFullVModel>("full.member.get.by.mobile", request);
    }

    public async Task<MemberFullVModel> FullMemberGetByMemberId(long memberId, long cardId)
    {
        // Both ids travel together, and their property names come from the parameters, so renaming
        // memberId or cardId changes the request's field names.
        var request = new { memberId, cardId };
        return await Post<MemberFullVModel>("full.member.get.by.member.id", request);
    }

    public async Task<List<MemberCardExtendVModel>> CardListByMemberId(long memberId)
    {
        var request = new { memberId };
        return await Post<List<MemberCardExtendVModel>>("card.list.by.member.id", request);
    }

    /// <summary>
    /// 开户
    /// </summary>
    public async Task<MemberFullVModel> MemberOpen(MemberVModel member, MemberCardVModel card, List<MemberTagVModel> tags)
    {
        // Member, card and tag list are bundled into one request object under the names member,
        // card and tags, so all three are sent in a single call.
        var request = new { member, card, tags };
        return await Post<MemberFullVModel>("member.open", request);
    }

    /// <summary>
    /// 开卡
    /// </summary>
    public async Task<MemberFullVModel> OpenNewCard(MemberCardVModel card)
    {
        // The card model itself is the request, not wrapped in an anonymous object as MemberOpen
        // does.
        return await Post<MemberFullVModel>("member.open.newcard", card);
    }

    public async Task MemberUpdate(MemberVModel member, string cardNo, List<MemberTagVModel> tags)
    {
        // Unlike MemberOpen, the card here is identified only by cardNo.
        var request = new { member, cardNo, tags };
        await Post("member.update", request);
    }

    public async Task MemberCardManage(MemberCardManageReqeust request)
    {
        await Post("member.card.manage", request);
    }

    public async Task<MemberCardRefundInfoResponse> MemberCardRefundInfoGet(long cardId)
    {
        var request = new { cardId };
        return await Post<MemberCardRefundInfoResponse>("member.card.refund.info.get", request);
    }

    public async Task<MemberCardRefundResponse> MemberCardRefund(MemberCardRefundRequest request)
    {
        return await Post<MemberCardRefundResponse>("member.card.refund", request);
    }

    public async Task<MemberCardExtendVModel> MemberCardExchange(MemberCardExchangeRequest request)
    {
        return await Post<MemberCardExtendVModel>("member.card.exchange", request);
    }

    public async Task<MemberPointAdjustResponse> MemberPointAdjust(MemberPointAdjustRequest request)
    {
        return await Post<MemberPointAdjustResponse>("member.point.adjust", request);
    }

    public async Task MemberUpdatePassword(long memberId,string oldPassword,string newPassword)
    {
        // Old and new passwords go in the same request object alongside memberId.
        var request = new { memberId, oldPassword, newPassword };
        await Post("member.update.password", request);
    }

    public async Task<MemberCardRechargeSchemeResponse> MemberCardRechargeSchemeQuery(string cardNo)
    {
        var request = new { cardNo };
      return  await Post<MemberCardRechargeSchemeResponse>("member.card.recharge.scheme.query", request);
    }

    public async Task<MemberFullVModel> MemberCardRecharge(MemberCardRechargeRequest request)
    {
        return await Post<MemberFullVModel>("member.card.recharge", request);
    }

}
