/*
 * Card recharge request that plugs into the shared payment flow by implementing BasePayRequest.
 * Amounts are held as integers scaled by 100 and turned into decimals by the pay and display
 * methods. A business id is made once per instance, while the pay trade number can be set or
 * regenerated, each change being mirrored into the serialized tradeNo property. SetPayMode copies
 * the chosen pay mode's code and name, or blanks them when none is given.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// 会员卡充值请求
    /// </summary>
    public class MemberCardRechargeRequest : BasePayRequest
    {
        #region 重写方法

        /// <summary>
        /// 获取业务编号
        /// </summary>
        /// <returns></returns>
        public override string GetBatchId()
        {
            // Comes from a readonly field set when the object is created, so every call on one
            // instance returns the same id.
            return _batchId;
        }

        /// <summary>
        /// 获取支付金额
        /// </summary>
        /// <returns></returns>
        public override decimal GetPayAmount()
        {
            // rechargeAmount is scaled by 100, so 5000 gives a pay amount of 50; the gift amount
            // is not part of it.
            return (decimal)rechargeAmount / 100;
        }

        /// <summary>
        /// 获取支付交易编号
        /// </summary>
        /// <returns></returns>
        public override string GetPayTradeNo()
        {
            // Returns the private copy, not tradeNo, so assigning tradeNo directly does not change
            // this result.
            return _payTradeNo;
        }

        /// <summary>
        /// 设置支付交易编号
        /// </summary>
        public override void SetPayTradeNo(string payTradeNo)
        {
            // Both copies are written together so tradeNo and GetPayTradeNo stay equal.
            tradeNo = payTradeNo;
            _payTradeNo = payTradeNo;
        }

        /// <summary>
        /// 刷新支付交易编号
        /// </summary>
        /// <returns></returns>
        public override void RefreshPayTradeNo()
        {
            // The new id goes through SetPayTradeNo so tradeNo changes too; the business id stays
            // the same.
            var newTradeNo = SnowFlakeUtil.GetIdStr();
            SetPayTradeNo(newTradeNo);
        }

        /// <summary>
        /// 设置支付方式
        /// </summary>
        /// <param name="payMode"></param>
        public override void SetPayMode(PayModeSimpleVModel payMode)
        {
            // A null pay mode clears code and name to empty strings instead of keeping the
            // previous selection.
            if (payMode != null)
            {
                payTypeNo = payMode.No;
                payTypeName = payMode.Name;
                return;
            }

            payTypeNo = string.Empty;
            payTypeName = string.Empty;
        }

        /// <summary>
        /// 获取成功提示信息
        /// </summary>
        /// <returns></returns>
        public override string GetSuccessTipMsg()
        {
            // The gift part is left out when giftAmount is zero or negative: rechargeAmount 10000
            // with giftAmount 0 gives 充值金额:100元.
            if (giftAmount <= 0)
                return $"充值成功！充值金额:{(decimal)rechargeAmount / 100}元";

            // Example: rechargeAmount 10000 and giftAmount 500 give 充值金额:100元,赠送金额:5元.
            return $"充值成功！充值金额:{(decimal)rechargeAmount / 100}元,赠送金额:{(decimal)giftAmount / 100}元";
        }

        #endregion 重写方法

        /// <summary>
        /// 交易单号
        /// </summary>
        public string tradeNo { get; set; }

        /// <summary>
        /// 自由充值标志 0否 1是
        /// </summary>
        public int freeFlag { get; set; }

        /// <summary>
        /// 卡号
        /// </summary>
        public string cardNo { get; set; }

        /// <summary>
        /// 充值方案编号
        /// </summary>
        public long schemeId { get; set; }

        /// <summary>
        /// 充值金额
        /// </summary>
        public int rechargeAmount { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public int giftAmount { get; set; }

        /// <summary>
        /// 赠送积分
        /// </summary>
        public int giftPoint { get; set; }

        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string payTypeNo { get; set; }

        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string payTypeName { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// 营业员(卡管理员才有权限修改)
        /// </summary>
        public string salesCode { get; set; }

        /// <summary>
        /// 营业员名称
        /// </summary>
        public string salesName { get; set; }

        /// <summary>
        /// Adds the two scaled integers before dividing, so rechargeAmount 10000 and giftAmount 500
        /// give 105.
        /// </summary>
        public decimal GetTotalAmount()
        {
            return ((decimal)(rechargeAmount + giftAmount)) / 100;
        }

        public decimal GetRechargeAmount()
        {
            return ((decimal)rechargeAmount) / 100;
        }

        public decimal GetGiftAmount()
        {
            return ((decimal)giftAmount) / 100;
        }

        /// <summary>
        /// giftPoint uses the same factor of 100, so a stored 250 returns 2.5.
        /// </summary>
        public decimal GetGiftPoint()
        {
            return ((decimal)giftPoint) / 100;
        }

        /// <summary>
        /// 业务ID
        /// </summary>
        private readonly string _batchId = SnowFlakeUtil.GetIdStr();
    }
}
