namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 分类树节点
    /// </summary>
    public class CategoryTreeNodeModel
    {
    }
}
