using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member
{
    /// <summary>
    /// 支付请求的基类（可适配扫码现付款、扫码支付、聚合支付）
    /// </summary>
    public abstract class BasePayRequest
    {
        /// <summary>
        /// 支付交易单号索引
        /// </summary>
        protected int _index = 0;

        /// <summary>
        /// 支付交易编号 
        /// 流程与抹零编号关联，抹零编号需要重新生成时，更新支付
        /// </summary>
        protected string _payTradeNo;

        /// <summary>
        /// 获取支付交易编号
        /// </summary>
        /// <returns></returns>
        public abstract string GetPayTradeNo();

        /// <summary>
        /// 设置支付交易编号
        /// </summary>
        public abstract void SetPayTradeNo(string payTradeNo);

        /// <summary>
        /// 刷新支付交易编号
        /// </summary>
        /// <returns></returns>
        public abstract void RefreshPayTradeNo();

        /// <summary>
        /// 获取支付金额
        /// </summary>
        /// <returns></returns>
        public abstract decimal GetPayAmount();

        /// <summary>
        /// 设置支付方式
        /// </summary>
        /// <param name="payMode"></param>
        public abstract void SetPayMode(PayModeSimpleVModel payMode);

        /// <summary>
        /// 获取成功提示信息
        /// </summary>
        /// <returns></returns>
        public abstract string GetSuccessTipMsg();

        /// <summary>
        /// 获取获取业务编号
        /// </summary>
        /// <returns></returns>
        public abstract string GetBatchId();
    }
}
