namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    /// <summary>
    /// 基础参数（如积分调整原因），parentCode为上级编码
    /// </summary>
    public class BaseParameterVModel
    {
        public long id { get; set; }
        public string parentCode { get; set; }
        public string code { get; set; }
        public string name { get; set; }
    }
}
