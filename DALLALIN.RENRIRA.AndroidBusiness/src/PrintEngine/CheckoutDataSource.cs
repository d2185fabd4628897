/*
 * Holds the values a checkout ticket prints: flat header and total fields, plus lists for
 * products, pays, stored-value card balances, unused coupons and gift cards. The five item classes
 * are plain property holders with no behavior. None of the lists has an initializer, so each stays
 * null until it is filled.
 */
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine
{
    /// <summary>
    /// 销售小票（结账单）数据源；模板按属性名读取，列表属性供循环区域使用
    /// </summary>
    public class CheckoutDataSource : BaseDataSource
    {
        public string StoreName { get; set; }
        public string HeadStoreName { get; set; }
        /// <summary>
        /// HeadStoreNameFontSize and HeadSoreNameBold are numeric and boolean settings next to
        /// HeadStoreName, not printed text.
        /// </summary>
        public int HeadStoreNameFontSize { get; set; }
        public bool HeadSoreNameBold { get; set; }
        public string Title { get; set; }
        public string OrderType { get; set; }
        public string Flow { get; set; }
        public string OrderNo { get; set; }
        public string PosNo { get; set; }
        public string Cashier { get; set; }
        public string CashierNo { get; set; }
        public string SalePerson { get; set; }
        public string SaleTime { get; set; }
        /// <summary>
        /// Most fields here are strings, so whoever fills them does any number or time formatting.
        /// ProductSum, SaleAmount, ReceivableAmount, ConsumeAmount, Wipe and PlusConsume stay
        /// decimal.
        /// </summary>
        public string ProductCount { get; set; }
        public decimal ProductSum { get; set; }
        public decimal SaleAmount { get; set; }
        public decimal ReceivableAmount { get; set; }
        public decimal ConsumeAmount { get; set; }
        public decimal Wipe { get; set; }
        public decimal PlusConsume { get; set; }
        public string VipName { get; set; }
        public string VipNo { get; set; }
        public string MemberPhone { get; set; }
        public string Point { get; set; }
        public string PointResidue { get; set; }
        public string SurplusAmount { get; set; }
        public string SmallChangeAmount { get; set; }
        public string SmallChangeAmountResidue { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string Remark { get; set; }
        public string PrintTime { get; set; }
        public string TickBarCode { get; set; }
        public string TickQrCode { get; set; }
        public string TickFootMsg { get; set; }
        /// <summary>
        /// 商品明细
        /// </summary>
        public List<CheckoutProductItem> Products { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public List<CheckoutPayItems> PayDetails { get; set; }
        /// <summary>
        /// 储值卡余额
        /// </summary>
        public List<VipSurplusAmountResidueItems> SurplusAmountResidue { get; set; }
        /// <summary>
        /// 未使用的优惠券
        /// </summary>
        public List<CheckoutCouponItems> SurplusConsume { get; set; }
        /// <summary>
        /// 礼品卡余额
        /// </summary>
        public List<GiftCardItems> GiftCards { get; set; }
    }

    /// <summary>
    /// One product row. Number, OldPrice and Price arrive as preformatted strings, while Total
    /// stays decimal.
    /// </summary>
    public class CheckoutProductItem
    {
        public string ProductName { get; set; }
        public string BarCode { get; set; }
        public string Number { get; set; }
        public string OldPrice { get; set; }
        public string Price { get; set; }
        public decimal Total { get; set; }
        public string FlavorNames { get; set; }
    }

    public class CheckoutPayItems
    {
        public string PaymentName { get; set; }
    }

    public class VipSurplusAmountResidueItems
    {
        /// <summary>
        /// The card number is paired with its balance, which is carried as a string.
        /// </summary>
        public string CardNo { get; set; }
        public string SurplusAmountResidue { get; set; }
    }

    public class CheckoutCouponItems
    {
        public string CouponName { get; set; }
        /// <summary>
        /// CouponQuantity is the only integer field among the item classes.
        /// </summary>
        public int CouponQuantity { get; set; }
    }

    public class GiftCardItems
    {
        public string CardNo { get; set; }
    }
}
