namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 分类树节点
    /// </summary>
    public class CategoryTreeNodeModel
    {
        /// <summary>
        /// 分类ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 分类名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 子分类
        /// </summary>
        public List<CategoryTreeNodeModel> Children { get; set; }
    }
}
