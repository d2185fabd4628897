
namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

/// <summary>
/// 板签枚举值定义
/// </summary>
public enum PrintItemNameEnums
{
    #region 系统标签模版

    /// <summary>
    /// 门店名称
    /// </summary>
    [ManualCreate]
    StoreName,

    /// <summary>
    /// 销售类型
    /// </summary>
    OrderType,

    /// <summary>
    /// 结算单号
    /// </summary>
    Flow,

    /// <summary>
    /// 机器号
    /// </summary>
    PosNo,

    /// <summary>
    /// 收银员
    /// </summary>
    Cashier,

    /// <summary>
    /// 原单单号
    /// </summary>
    OrderNo,

    /// <summary>
    /// 营业员
    /// </summary>
    SalePerson,

    /// <summary>
    /// 销售日期
    /// </summary>
    SaleTime,

    /// <summary>
    /// 总数量
    /// </summary>
    ProductCount,

    /// <summary>
    /// 应付
    /// </summary>
    ReceivableAmount,

    /// <summary>
    /// 零售金额(商品合计)
    /// </summary>
    SaleAmount,

    /// <summary>
    /// 实收金额
    /// </summary>
    ConsumeAmount,

    /// <summary>
    /// 抹零
    /// </summary>
    Wipe,

    /// <summary>
    /// 收银员编号
    /// </summary>
    CashierNo,

    /// <summary>
    /// 票据底部条码
    /// </summary>
    TickBarCode,

    /// <summary>
    /// 票据底部二维码
    /// </summary>
    TickQrCode,

    /// <summary>
    /// 本单赠送积分
    /// </summary>
    PlusConsume,

    /// <summary>
    /// 会员名称
    /// </summary>
    VipName,

    /// <summary>
    /// 本单使用积分
    /// </summary>
    Point,

    /// <summary>
    /// 积分剩余
    /// </summary>
    PointResidue,

    /// <summary>
    /// 会员号码
    /// </summary>
    VipNo,

    /// <summary>
    /// 本单消费金额
    /// </summary>
    CardConsume,

    /// <summary>
    /// 本单储值卡支付
    /// </summary>
    SurplusConsume,

    /// <summary>
    /// 储值卡消费前余额
    /// </summary>
    SurplusAmount,

    /// <summary>
    /// 储值卡剩余
    /// </summary>
    SurplusAmountResidue,

    /// <summary>
    /// 会员零钱消费前余额
    /// </summary>
    SmallChangeAmount,

    /// <summary>
    /// 会员零钱消费后余额
    /// </summary>
    SmallChangeAmountResidue,

    /// <summary>
    /// 会员手机号码
    /// </summary>
    MemberPhone,

    /// <summary>
    /// 自定义标题
    /// </summary>
    Title,

    /// <summary>
    /// 门店名称
    /// </summary>
    HeadStoreName,

    /// <summary>
    /// 门店名称字体大小
    /// </summary>
    HeadStoreNameFontSize,

    /// <summary>
    /// 票据底部消息
    /// </summary>
    TickFootMsg,

    /// <summary>
    /// Fixing BarCode at 32 keeps the product fields stable; with 32 entries before it, the
    /// implicit numbering also reaches 32, and adding a header entry would give two members the
    /// same value.
    /// </summary>
    BarCode = 32,

    /// <summary>
    /// 商品名称
    /// </summary>
    ProductName,

    /// <summary>
    /// 商品数量
    /// </summary>
    Number,

    /// <summary>
    /// 商品原价
    /// </summary>
    OldPrice,

    /// <summary>
    /// 金额
    /// </summary>
    Total,

    /// <summary>
    /// 单价
    /// </summary>
    Price,

    /// <summary>
    /// 商品合计
    /// </summary>
    ProductSum,

    /// <summary>
    /// 自动对齐文本
    /// </summary>
    AutoText,

    /// <summary>
    /// 电话
    /// </summary>
    Phone,

    /// <summary>
    /// 地址
    /// </summary>
    Address,

    /// <summary>
    /// 备注
    /// </summary>
    Remark,

    /// <summary>
    /// 打印时间
    /// </summary>
    PrintTime,

    /// <summary>
    /// 支付方式列表
    /// </summary>
    PayDetails,

    /// <summary>
    /// 支付方式名称
    /// </summary>
    PaymentName,

    /// <summary>
    /// 支付金额
    /// </summary>
    PayAmount,

    /// <summary>
    /// 优惠券名称
    /// </summary>
    CouponName,

    /// <summary>
    /// 职业
    /// </summary>
    Occupation,

    #endregion

    /// <summary>
    /// 会员卡序列号
    /// </summary>
    CardNo,

    /// <summary>
    /// 会员卡余额
    /// </summary>
    CardResidue,

    /// <summary>
    /// 套餐名称小票打印使用 集合
    /// </summary>
    FlavorNames,

    /// <summary>
    /// 库存
    /// </summary>
    StockName,

    /// <summary>
    /// 操作人
    /// </summary>
    PrintPerson,

    /// <summary>
    /// 商品单位
    /// </summary>
    ProductUnit,

    /// <summary>
    /// 商品数量整体
    /// </summary>
    ProductQuantity,

    /// <summary>
    /// 所属门店
    /// </summary>
    Store,

    /// <summary>
    /// 流水号
    /// </summary>
    TradeNo,

    /// <summary>
    /// 导购员
    /// </summary>
    SalesName,

    /// <summary>
    /// 预约时间
    /// </summary>
    DepositDate,

    /// <summary>
    /// 商品规格
    /// </summary>
    Spec,

    /// <summary>
    /// 预约接收数量
    /// </summary>
    DepositReceiveQuantity,

    /// <summary>
    /// The members that follow take implicit values, so inserting anything above changes their
    /// stored numbers.
    /// </summary>
    CustomName,
    Mobile,

    /// <summary>
    /// 预约剩余数量
    /// </summary>
    ResidueQuantity,

    /// <summary>
    /// 调整前积分
    /// </summary>
    BeforePoint,

    /// <summary>
    /// 调整后积分
    /// </summary>
    AftPoint,

    /// <summary>
    /// 学员面值积分调整原因
    /// </summary>
    Reason,

    /// <summary>
    /// Later members continue counting from this one, so new items belong at the end.
    /// </summary>
    ItemNo,

    /// <summary>
    /// 项目名称
    /// </summary>
    ProjectName,

    /// <summary>
    /// 当前剩余次数
    /// </summary>
    CurrentTimesCount,

    /// <summary>
    /// 当前剩余次数
    /// </summary>
    AftTimesCount
}
