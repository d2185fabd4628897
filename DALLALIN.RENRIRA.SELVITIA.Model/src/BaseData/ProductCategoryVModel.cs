namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    /// <summary>
    /// 商品类别；parentId为0的是顶级类别
    /// </summary>
    public class ProductCategoryVModel
    {
        public long id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public long parentId { get; set; }
        /// <summary>
        /// 上级类别路径
        /// </summary>
        public string path { get; set; }
    }
}
