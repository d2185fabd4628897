namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 员工可登录的区域门店
    /// </summary>
    public class WorkerAreaInfo
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
