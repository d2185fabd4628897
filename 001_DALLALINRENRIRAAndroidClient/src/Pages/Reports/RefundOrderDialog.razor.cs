using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using System.Collections.Generic;
using System.Data.Common;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Reports
{
    public partial class RefundOrderDialog : BaseDialog<DialogResult>
    {
        #region 业务属性
        /// <summary>
        /// 订单信息
        /// </summary>
        [Parameter]
        public OrderObject Order { get; set; } = null;


        /// <summary>
        /// 标志处理状态
        /// </summary>
        [Parameter]
        public EventCallback<TransparentEventArgs> OnAcceptClick { get; set; }


        /// <summary>
        /// 1收银机 2进销存 3Etl转换
        /// </summary>
        [Parameter]
        public int FromPage { get; set; } = 1;

        /// <summary>
        /// 是否允许使用快捷键
        /// </summary>
        protected override bool EnabledShortcutKey => true;
        #endregion

        #region 退货数据
        /// <summary>
        /// 退货数量
        /// </summary>
        private Dictionary<string, decimal> refundQuantityMapping;
        /// <summary>
        /// 退货金额
        /// </summary>
        private Dictionary<string, decimal> refundAmountMapping;
        /// <summary>
        /// 选中的商品
        /// </summary>
        private HashSet<string> checkedMapping;
        /// <summary>
        /// 原因选择控件
        /// </summary>
        private ReasonSelectComp reasonControl;
        /// <summary>
        /// 是否允许无单退货
        /// </summary>
        private bool allowNoOrderRefund;
        /// <summary>
        /// 全选快捷键
        /// </summary>
        private string checkAll_Key;
        /// <summary>
        /// 反选快捷键
        /// </summary>
        private string checkReves_Key;
        /// <summary>
        /// 无单退货快捷键
        /// </summary>
        private string noOrderRefund_Key;
        /// <summary>
        /// 确认快捷键
        /// </summary>
        private string enter_Key;
        /// <summary>
        /// 退货状态
        /// </summary>
        private bool returnStatus;
        /// <summary>
        /// 输入值
        /// </summary>
        private string opValue;
        #endregion

        #region 加载器
        /// <summary>
        /// 导航管理器，处理url之间关系
        /// </summary>
        [Inject]
        private NavigationManager navigationManager { get; set; } = null!;
        #endregion
    }
}
