/*
 * Describes a cashier module row kept in the pos_module table through the sqlite-net Table
 * attribute: its area, code, name, sort order and a flag that puts it on the shortcut bar or in
 * "More". ModuleCodes gathers the cashier-page module codes as named string constants, so code can
 * use a constant instead of a literal.
 */
using SQLite;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 收银模块（pos_module）
    /// </summary>
    [Table("pos_module")]
    public class Module : BaseEntity
    {
        /// <summary>
        /// 区域
        /// </summary>
        public string Area { get; set; }

        /// <summary>
        /// 模块编码（收银页按编码执行，快捷键按编码对应）
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderNo { get; set; }

        /// <summary>
        /// 是否显示在收银页的快捷栏（否则在“更多”中）
        /// </summary>
        public int ShowFlag { get; set; }
    }

    /// <summary>
    /// 收银页模块的编码
    /// </summary>
    public static class ModuleCodes
    {
        /// <summary>
        /// These are const strings, so the compiler copies their values into every caller at build
        /// time; a changed value takes effect only after callers are rebuilt. The camel-case
        /// spelling, such as "changePrice", is part of the value.
        /// </summary>
        public const string Quantity = "quantity";
        public const string ChangePrice = "changePrice";
        public const string Discount = "discount";
        public const string Delete = "delete";
        public const string HangOrder = "hangOrder";
        public const string TakeOrder = "takeOrder";
        public const string OrderDiscount = "orderDiscount";
        public const string Search = "search";
        public const string Bargain = "bargain";
        public const string OrderBargain = "orderBargain";
        public const string Gift = "gift";
        public const string Spec = "spec";
        public const string Make = "make";
        public const string Sales = "sales";
        public const string WeightRound = "weightRound";
        public const string PromotionPlan = "promotionPlan";
        public const string GiftProduct = "giftProduct";
        public const string NewProduct = "newProduct";
        public const string AIRecognize = "aiRecognize";
        public const string Clear = "clear";
        public const string More = "more";
        public const string Deposit = "deposit";
        public const string TakeDeposit = "takeDeposit";
        public const string Checkout = "checkout";
        public const string Refund = "refund";
        public const string ReserveFund = "reserveFund";
    }
}
