using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;

namespace DALLALIN.RENRIRA.SELVITIA.Business
{
    /// <summary>
    /// 业务全局数据
    /// </summary>
    public static class BusinessConsts
    {
        /// <summary>
        /// 当前登录用户，未登录为null
        /// </summary>
        public static LoginUserVModel LoginUser { get; set; }
    }
}
