/*
 * Describes one sort choice: its label, the field to sort by, and a direction that is "asc" unless
 * set.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common
{
    public class SortOptionVModel
    {
        public string SortText { get; set; }

        /// <summary>
        /// 排序字段名
        /// </summary>
        public string SortName { get; set; }

        /// <summary>
        /// 排序方式
        /// </summary>
        public string SortType { get; set; } = "asc";
    }
}
