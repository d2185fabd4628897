namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// 基础参数顶级项编码
    /// </summary>
    public enum BaseParameterTopCode
    {
        /// <summary>
        /// 出库类型
        /// </summary>
        stockOutType,

        /// <summary>
        /// 入库类型
        /// </summary>
        stockInType,

        /// <summary>
        /// 非交易入库
        /// </summary>
        nonTradeIn,

        /// <summary>
        /// 非交易出库
        /// </summary>
        nonTradeOut,

        /// <summary>
        /// 优惠原因
        /// </summary>
        bargainDiscountReason,

        /// <summary>
        /// 外卖拒单原因
        /// </summary>
        takeoutRejectReason,

        /// <summary>
        /// 交易赠送原因
        /// </summary>
        giftReason,

        /// <summary>
        /// 外卖拒单订单取消通知原因
        /// </summary>
        takeoutRejectCancelOrderReason,

        /// <summary>
        /// 退款原因
        /// </summary>
        refundReason,

        /// <summary>
        /// 积分调整原因
        /// </summary>
        pointAdjustReason,

        /// <summary>
        /// 加盟费类型
        /// </summary>
        joinStoreFeeType,

        /// <summary>
        /// 客户费用类型
        /// </summary>
        customerFeeType,

        /// <summary>
        /// 供应商费用类型
        /// </summary>
        supplierFeeType,

        /// <summary>
        /// 职位类型
        /// </summary>
        job,

        /// <summary>
        /// 年份
        /// </summary>
        year,

        /// <summary>
        /// 季节
        /// </summary>
        season,

        /// <summary>
        /// 材质
        /// </summary>
        texture,
        PointAdjustReason,
    }
}
