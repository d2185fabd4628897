namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    /// <summary>
    /// 客户等级
    /// </summary>
    public class CustomerLevelVModel
    {
        public long id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }
}
