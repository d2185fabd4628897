using System;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common
{
    /// <summary>
    /// 功能菜单
    /// </summary>
    public class FunctionVModel
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 功能方法
        /// </summary>
        public Func<Task> Func { get; set; }
    }
}
