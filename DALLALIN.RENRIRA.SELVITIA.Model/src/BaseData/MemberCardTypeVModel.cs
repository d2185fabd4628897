/*
 * Holds the settings of one member card type as plain properties: point, stored value and price
 * switches, discount, cancel and debit rules, validity, limits and grouping.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class MemberCardTypeVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        public string no { get; set; }
        public string name { get; set; }
        /// <summary>
        /// The is* switches are ints, and no range is enforced here.
        /// </summary>
        public int isConsumePoint { get; set; }
        public int isStoredValue { get; set; }
        public int isMemmberPrice { get; set; }
        public int isRealname { get; set; }
        public int isPoints { get; set; }
        /// <summary>
        /// dicountWay and discount travel together, but nothing here ties the decimal's meaning to
        /// the chosen way.
        /// </summary>
        public int dicountWay { get; set; }
        public decimal discount { get; set; }
        public int isCancel { get; set; }
        public int isProportion { get; set; }
        public int cancelDebitType { get; set; }
        public decimal cancelDebitValue { get; set; }
        public int isNoPwd { get; set; }
        public decimal npAmount { get; set; }
        public decimal baseAmount { get; set; }
        public decimal laborFree { get; set; }
        public int isLevel { get; set; }
        public int levelType { get; set; }
        public int allShopFlag { get; set; }
        public int consumeDebitType { get; set; }
        public int strictRatioFlag { get; set; }
        public string passwd { get; set; }
        /// <summary>
        /// validType sits beside both validDate and validDays, so each value is stored whatever
        /// type is set. An unset validDate stays DateTime.MinValue.
        /// </summary>
        public int validType { get; set; }
        public DateTime validDate { get; set; }
        public int validDays { get; set; }
        public int limitCount { get; set; }
        public string description { get; set; }
        public int enable { get; set; }
        public int defaultFlag { get; set; }
        public int deleteFlag { get; set; }
        public long groupId { get; set; }
        public string groupNo { get; set; }
        public int mallOpenDefault { get; set; }
        public string createUser { get; set; }
        public DateTime createDate { get; set; }
        public string modifyUser { get; set; }
        public DateTime modifyDate { get; set; }
        /// <summary>
        /// enabledLimitPayAmount, limitPayAmountType and limitPayAmount are independent properties,
        /// so limitPayAmount is kept even when the switch is off.
        /// </summary>
        public int enabledLimitPayAmount { get; set; }
        public int limitPayAmountType { get; set; }
        public decimal limitPayAmount { get; set; }
        public int enabledAutoBuildCard { get; set; }
    }
}
