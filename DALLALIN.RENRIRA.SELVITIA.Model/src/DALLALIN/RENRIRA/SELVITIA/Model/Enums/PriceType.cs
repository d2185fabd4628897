using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// 价格类型
    /// </summary>
    public enum PriceType
    {
        /// <summary>
        /// 零售价（进价）
        /// </summary>
        [Mark(Sign = "purprice")]
        PurPrice = 0,

        /// <summary>
        /// 零售价（售价）
        /// </summary>
        [Mark(Sign = "saleprice")]
        SalePrice = 1,

        /// <summary>
        /// 批发价
        /// </summary>
        [Mark(Sign = "batchprice")]
        BatchPrice = 2,

        /// <summary>
        /// 会员价
        /// </summary>
        [Mark(Sign = "vipprice")]
        VipPrice = 3,

        /// <summary>
        /// 折扣价
        /// </summary>
        [Mark(Sign = "postprice")]
        PostPrice = 4,

        /// <summary>
        /// 包装件数金额
        /// </summary>
        [Mark(Sign = "otherprice")]
        OtherPrice = 5,

        /// <summary>
        /// 成交价
        /// </summary>
        [Mark(Sign = "costprice")]
        CostPrice = 6,

        /// <summary>
        /// 进价（采购）
        /// </summary>
        [Mark(Sign = "purprice")]
        Purchase = 7,

        /// <summary>
        /// 进价
        /// </summary>
        [Mark(Sign = "purprice")]
        PurchasePrice = 8,

        /// <summary>
        /// 批发价（批发）
        /// </summary>
        [Mark(Sign = "batchprice")]
        Wholesale = 9,

        /// <summary>
        /// 批发价
        /// </summary>
        [Mark(Sign = "batchprice")]
        WholesalePrice = 10,

        /// <summary>
        /// 零售价
        /// </summary>
        [Mark(Sign = "saleprice")]
        Sale = 11,

        /// <summary>
        /// 建议价
        /// </summary>
        [Mark(Sign = "adviceprice")]
        Advice = 12,

        /// <summary>
        /// 单价
        /// </summary>
        [Mark(Sign = "unitprice")]
        Unit = 13
    }
}
