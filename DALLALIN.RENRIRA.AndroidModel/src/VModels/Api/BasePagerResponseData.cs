namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 分页数据应答
    /// </summary>
    public class BasePagerResponseData<T>
    {
        /// <summary>
        /// 本页数据
        /// </summary>
        public List<T> ListData { get; set; }

        /// <summary>
        /// 总条数
        /// </summary>
        public int TotalCount { get; set; }

        /// <summary>
        /// 汇总（库存报表的 isAgg），按键读取
        /// </summary>
        public Newtonsoft.Json.Linq.JToken SumData { get; set; }
    }
}
