using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidModel.DataModels
{
    /// <summary>
    /// 快捷键分组（按名称保存）
    /// </summary>
    public enum HookKeyGroupEnum
    {
        /// <summary>
        /// 全部
        /// </summary>
        ALL,

        /// <summary>
        /// 面板
        /// </summary>
        Board,

        /// <summary>
        /// 收银
        /// </summary>
        Cashier,

        /// <summary>
        /// 全局
        /// </summary>
        Global,

        /// <summary>
        /// 商品
        /// </summary>
        Product,
    }
}
