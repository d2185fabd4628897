using Microsoft.AspNetCore.Components;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    /// <summary>
    /// 字段组件
    /// </summary>
    public partial class FieldComp : BaseComp
    {
        /// <summary>
        /// 标签
        /// </summary>
        [Parameter]
        public string Label { get; set; }

        /// <summary>
        /// 是否必填
        /// </summary>
        [Parameter]
        public bool Required { get; set; }

        /// <summary>
        /// 显示箭头
        /// </summary>
        [Parameter]
        public bool ShowArrow { get; set; } = true;

        /// <summary>
        /// 子内容
        /// </summary>
        [Parameter]
        public RenderFragment ChildContent { get; set; }
    }
}
