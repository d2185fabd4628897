/*
 * Holds one member tag record as plain properties, linked to its group by both groupId and
 * groupNo.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class MemberTagVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        /// <summary>
        /// groupId and groupNo are set separately, so nothing keeps them matching.
        /// </summary>
        public long groupId { get; set; }
        public string groupNo { get; set; }
        public string name { get; set; }
        public string no { get; set; }
        public int orderNo { get; set; }
        public string color { get; set; }
        /// <summary>
        /// validType sits beside startDate, endDate and fixedTerm, and all are stored whatever type
        /// is set; unset dates stay DateTime.MinValue.
        /// </summary>
        public int validType { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public int fixedTerm { get; set; }
        public int enable { get; set; }
        public string description { get; set; }
        public int defaultFlag { get; set; }
        public int deleteFlag { get; set; }
        public DateTime createDate { get; set; }
        public string createUser { get; set; }
        public DateTime modifyDate { get; set; }
        public string modifyUser { get; set; }
    }
}
