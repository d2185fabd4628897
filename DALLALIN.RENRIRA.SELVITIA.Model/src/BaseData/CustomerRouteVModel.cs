/*
 * Holds one customer route record as plain properties, with no checks or logic.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class CustomerRouteVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        public long areaId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public long deliverWorker { get; set; }
        /// <summary>
        /// useFlag and deleteFlag are plain ints, and nothing here limits them to 0 or 1.
        /// </summary>
        public int useFlag { get; set; }
        public int deleteFlag { get; set; }
        public string memo { get; set; }
        public string ext1 { get; set; }
        public string ext2 { get; set; }
        public string ext3 { get; set; }
        public string createUser { get; set; }
        public DateTime createDate { get; set; }
        public string modifyUser { get; set; }
        public DateTime modifyDate { get; set; }
    }
}
