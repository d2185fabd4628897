namespace DALLALIN.RENRIRA.SELVITIA.Model.Enums
{
    /// <summary>
    /// Kind of file being handled; the numeric values are fixed and must stay stable.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// 图片
        /// </summary>
        Image = 0,

        /// <summary>
        /// 日志
        /// </summary> 
        Log = 1,

        /// <summary>
        /// 崩溃日志
        /// </summary>       
        Crash = 2,

        /// <summary>
        /// Excel文件
        /// </summary>   
        Excel = 3,
        Normal = 4,
        Error = 5
    }
}
