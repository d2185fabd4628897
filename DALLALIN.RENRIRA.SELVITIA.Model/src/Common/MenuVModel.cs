using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common
{
    /// <summary>
    /// One entry in the app menu.
    /// </summary>
    public class MenuVModel
    {
        /// <summary>
        /// Position of this entry in the menu.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Page this entry opens.
        /// </summary>
        public string PageName { get; set; }

        /// <summary>
        /// Group this entry is listed under.
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 标识 对应菜单
        /// </summary>
        public string Sign { get; set; }

        /// <summary>
        /// 菜单图片
        /// </summary>
        public string ImgUrl { get; set; }

        /// <summary>
        /// Target used when the entry redirects rather than opening a page.
        /// </summary>
        public string RedirectUrl { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 颜色类名
        /// </summary>
        public string Class { get; set; }
    }
}
