/*
 * Holds one member type record as plain properties with name, number, default, enable and delete
 * flags.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class MemberTypeVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        public string no { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int defaultFlag { get; set; }
        public int enable { get; set; }
        public int deleteFlag { get; set; }
        public string createUser { get; set; }
        public DateTime createDate { get; set; }
        public string modifyUser { get; set; }
        public DateTime modifyDate { get; set; }
    }
}
