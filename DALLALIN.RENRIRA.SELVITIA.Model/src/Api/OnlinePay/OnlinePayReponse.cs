namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.OnlinePay
{
    /// <summary>
    /// 联动扫码支付的响应结果
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class OnlinePayReponse<T> : UpdateOnlinePayStatusResponse<T> where T : class
    {
        /// <summary>
        /// 是否需要查询状态
        /// </summary>
        public bool IsNeedQuery { get; set; }
    }
}
