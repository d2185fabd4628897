using BootstrapBlazor.Components;
using Size = BootstrapBlazor.Components.Size;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidClient.Components
{
    /// <summary>
    /// DialogComp组件参数类
    /// </summary>
    public class DialogCompOption
    {
        /// <summary>
        /// Z顺序
        /// </summary>
        public int ZIndex { get; set; } = 0;

        /// <summary>
        /// 头部显示文本
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// dialog class 样式
        /// </summary>
        public string? Class { get; set; }

        /// <summary>
        /// dialog size 展示尺寸
        /// </summary>
        public Size Size { get; set; } = Size.Large;

        /// <summary>
        /// 是否弹出软键盘
        /// </summary>
        public bool IsKeyboard { get; set; } = false;

        /// <summary>
        /// 是否启用模态遮罩层
        /// </summary>
        public bool IsBackdrop { get; set; } = true;

        /// <summary>
        /// 是否显示头部区域
        /// </summary>
        public bool ShowHeader { get; set; } = true;

        /// <summary>
        /// 是否显示右上角关闭按钮
        /// </summary>
        public bool ShowHeaderCloseButton { get; set; } = true;

        /// <summary>
        /// 弹窗完全显示后异步回调方法
        /// </summary>
        public Func<Task> OnShownAsync { get; set; }

        /// <summary>
        /// 弹窗关闭后异步回调方法
        /// </summary>
        public Func<Task> OnCloseAsync { get; set; }

        /// <summary>
        /// 初始化组件参数
        /// </summary>
        public Dictionary<string, object> ComponentParamters { get; set; }

        /// <summary>
        /// 设置BODY标签
        /// </summary>
        public RenderFragment BodyTemplate { get; set; }

        /// <summary>
        /// 头部额外设置
        /// </summary>
        public RenderFragment HeaderToolbarTemplate { get; set; }

        /// <summary>
        /// Dialog显示完成通知
        /// </summary>
        public TaskCompletionSource<bool> ShowTask;
    }
}
