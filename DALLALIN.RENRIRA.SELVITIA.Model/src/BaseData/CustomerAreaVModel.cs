namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    /// <summary>
    /// 客户区域
    /// </summary>
    public class CustomerAreaVModel
    {
        public long id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }
}
