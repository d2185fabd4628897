/*
 * Paged query parameters for the details of one inventory check, with an optional property name
 * and long value pair as an extra filter.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory
{
    /// <summary>
    /// 盘点详情查询请求类
    /// </summary>
    public class InventoryProductRequest : BasePageRequest
    {
        /// <summary>
        /// 盘点编号
        /// </summary>
        public long checkId { get; set; }

        /// <summary>
        /// 查询字段
        /// </summary>
        public string property { get; set; }

        /// <summary>
        /// 查询值
        /// </summary>
        public long value { get; set; }

        /// <summary>
        /// Resets the check id and the property/value pair to empty and zero, then calls base.Init
        /// for the inherited fields.
        /// </summary>
        public override void Init()
        {
            checkId = 0;
            property = string.Empty;
            value = 0;
            base.Init();
        }
    }
}
