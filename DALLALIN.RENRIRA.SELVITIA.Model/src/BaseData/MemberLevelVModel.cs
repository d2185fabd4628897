/*
 * Holds one member level record as plain properties: level number, discount, validity, upgrade
 * rule and point consumption settings.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class MemberLevelVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        public string no { get; set; }
        public string name { get; set; }
        public int level { get; set; }
        public int dicountWay { get; set; }
        public decimal discount { get; set; }
        public int validDays { get; set; }
        /// <summary>
        /// upgradRuleType and upgradValue are stored side by side with no check between them.
        /// </summary>
        public int upgradRuleType { get; set; }
        public decimal upgradValue { get; set; }
        /// <summary>
        /// conditions and prerogative are free strings, and no format is parsed here.
        /// </summary>
        public string conditions { get; set; }
        public string prerogative { get; set; }
        public string description { get; set; }
        public int defaultFlag { get; set; }
        public int downFlag { get; set; }
        public int pointConsumeFlag { get; set; }
        /// <summary>
        /// pointConsumeValue and pointConsumeMoneyValue are separate decimals, and no ratio between
        /// them is computed here.
        /// </summary>
        public decimal pointConsumeValue { get; set; }
        public decimal pointConsumeMoneyValue { get; set; }
        public int enable { get; set; }
        public int deleteFlag { get; set; }
        public long groupId { get; set; }
        public string groupNo { get; set; }
        public string createUser { get; set; }
        public DateTime createDate { get; set; }
        public string modifyUser { get; set; }
        public DateTime modifyDate { get; set; }
    }
}
