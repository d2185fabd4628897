using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    /// <summary>
    /// 批发客户信息（含联系人和图片），用于客户详情页展示
    /// </summary>
    public class CustomerFullVModel
    {
        /// <summary>
        /// 客户基本信息（含账户余额）
        /// </summary>
        public CustomerWithAccountVModel Customer { get; set; }

        /// <summary>
        /// 联系人列表
        /// </summary>
        public List<CustomerPeopleVModel> PeopleList { get; set; }

        /// <summary>
        /// 客户图片列表
        /// </summary>
        public List<CustomerImageVModel> ImageList { get; set; }
    }
}
