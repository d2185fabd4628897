using DALLALIN.RENRIRA.AndroidModel.VModels;

namespace DALLALIN.RENRIRA.AndroidClient.Data
{
    /// <summary>
    /// 充值支付流水（服务端的会员卡充值记录）
    /// </summary>
    public class ReportPayFlowRechargeData : MemberRechargeOrderVModel
    {
        // 列与充值记录相同：交易号、时间、会员、卡号、充值与赠送金额、支付方式、收银员、营业员
    }
}
