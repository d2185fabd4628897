/*
 * Holds one member tag group record as plain properties.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class MemberTagGroupVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        public string no { get; set; }
        public string name { get; set; }
        /// <summary>
        /// radioFlag, upgradeFlag and orderNo are plain ints. Any ordering by orderNo must be done
        /// by the caller.
        /// </summary>
        public int radioFlag { get; set; }
        public int upgradeFlag { get; set; }
        public int orderNo { get; set; }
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
