/*
 * Holds one pay mode record as plain properties: ordering, where it can be used, point and income
 * flags, money values and rates.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class PayModeVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        public string no { get; set; }
        public int orderNo { get; set; }
        public string name { get; set; }
        public string shortcut { get; set; }
        public int pointFlag { get; set; }
        public int frontFlag { get; set; }
        public int backFlag { get; set; }
        public int rechargeFlag { get; set; }
        public int plusFlag { get; set; }
        /// <summary>
        /// faceMoney and paidMoney are independent decimals, and no difference between them is
        /// computed here.
        /// </summary>
        public decimal faceMoney { get; set; }
        public decimal paidMoney { get; set; }
        public int incomeFlag { get; set; }
        public int distributionFlag { get; set; }
        /// <summary>
        /// platformRate and otherCostRate are plain decimals, and no scale or range is checked
        /// here.
        /// </summary>
        public decimal platformRate { get; set; }
        public decimal otherCostRate { get; set; }
        public string ext1 { get; set; }
        public string ext2 { get; set; }
        public string ext3 { get; set; }
        public int deleteFlag { get; set; }
        public DateTime createDate { get; set; }
        public string createUser { get; set; }
        public DateTime modifyDate { get; set; }
        public string modifyUser { get; set; }
        public int moneyBoxFlag { get; set; }
    }
}
