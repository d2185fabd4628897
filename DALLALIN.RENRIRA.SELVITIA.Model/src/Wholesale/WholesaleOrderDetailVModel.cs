using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    /// <summary>
    /// 销售订单明细
    /// </summary>
    public class WholesaleOrderDetailVModel
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public WholesaleOrderDetailVModel()
        {
        }

        /// <summary>
        /// ID
        /// </summary>
        public long id { get; set; }

        /// <summary>
        /// 租户ID
        /// </summary>
        public string tenantId { get; set; }

        /// <summary>
        /// 订单ID
        /// </summary>
        public long ticketId { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string ticketNo { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public long storeId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string storeNo { get; set; }

        /// <summary>
        /// 产品Id
        /// </summary>
        public long productId { get; set; }

        /// <summary>
        /// 产品规格ID
        /// </summary>
        public long specId { get; set; }

        /// <summary>
        /// 产品规格名称
        /// </summary>
        public string specName { get; set; }

        /// <summary>
        /// 产品编号
        /// </summary>
        public string productNo { get; set; }

        /// <summary>
        /// 串码
        /// </summary>
        public string subNo { get; set; }

        /// <summary>
        /// 自编码
        /// </summary>
        public string customerBarCode { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string productName { get; set; }

        /// <summary>
        /// 单位ID
        /// </summary>
        public long unitId { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string unitName { get; set; }

        /// <summary>
        /// 商品状态：1-普通商品，2-组合商品，3-加工品，null-普通商品
        /// </summary>
        public int productType { get; set; }

        /// <summary>
        /// 主规格Id（组装用）
        /// </summary>
        public long mainSpecId { get; set; }

        /// <summary>
        /// 批号启用
        /// </summary>
        public int batchEnabled { get; set; }

        /// <summary>
        /// 批号
        /// </summary>
        public string batchNo { get; set; }

        /// <summary>
        /// 辅单位数量
        /// </summary>
        public decimal qty { get; set; }

        /// <summary>
        /// 数量（主单位数量）
        /// </summary>
        public decimal quantity { get; set; }

        /// <summary>
        /// 已出库数量（主单位数量）
        /// </summary>
        public decimal outQuantity { get; set; }

        /// <summary>
        /// 赠送数量（主单位数量）
        /// </summary>
        public decimal giftQuantity { get; set; }

        /// <summary>
        /// 已出库赠送数量（辅单位数量）
        /// </summary>
        public decimal giftOutQuantity { get; set; }

        /// <summary>
        /// 折扣前单价（取值于商品表售价）
        /// </summary>
        public decimal originalPrice { get; set; }

        /// <summary>
        /// 单价（零售单价，已折扣）
        /// </summary>
        public decimal price { get; set; }

        /// <summary>
        /// 实际金额（零售金额，已折扣）
        /// </summary>
        public decimal amount { get; set; }

        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal discount { get; set; }

        /// <summary>
        /// 结算单价（批发单价）
        /// </summary>
        public decimal basePrice { get; set; }

        /// <summary>
        /// 结算金额（批发金额）
        /// </summary>
        public decimal baseAmount { get; set; }

        /// <summary>
        /// 已配送金额（批发单价*已出库数量）
        /// </summary>
        public decimal deliveryAmount { get; set; }

        /// <summary>
        /// 退货状态：0—未退货，1—部分退货，2—已退货
        /// </summary>
        public int refStatus { get; set; }

        /// <summary>
        /// 销项税率
        /// </summary>
        public decimal saleTax { get; set; }

        /// <summary>
        /// 销项税额
        /// </summary>
        public decimal saleTaxAmount { get; set; }

        /// <summary>
        /// 工价类型名称
        /// </summary>
        public string promotionTypeName { get; set; }

        /// <summary>
        /// 工价类型
        /// </summary>
        public string promotionType { get; set; }

        /// <summary>
        /// 工价Id
        /// </summary>
        public string promotionId { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string createUser { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createDate { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string modifyUser { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime modifyDate { get; set; }
    }
}
