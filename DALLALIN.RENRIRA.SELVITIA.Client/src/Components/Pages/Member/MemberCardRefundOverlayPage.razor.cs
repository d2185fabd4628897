/*
 * Shows a member card's refund figures, takes a password and submits the refund.
 * OnInitializedAsync copies the card number from Card into the private Request. The page renders
 * values from RefundInfo and Card together with an input bound to Password. The confirm button
 * runs OnEnter, which hands InvokeInLoading two delegates and a confirmation message. The first
 * delegate encrypts any typed password, calls MemberService.MemberCardRefund with Request and
 * updates Card.status. The second opens MemberCardRefundSuccessDialog with the same RefundInfo and
 * then calls Close(true). Initialization has to run before OnEnter so that Request carries the
 * card number.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Business.Services.Member;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Member;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member
{
    public class MemberCardRefundOverlayPage : BaseOverlayComp
    {
        #region 构造函数 - 初始化 - 数据
        #endregion

        #region 注入服务

        #region MemberService 会员服务
        /// <summary>
        /// Injected by the framework; in this class it is used only in OnEnter to send the refund.
        /// </summary>
        [Inject]
        private MemberService MemberService { get; set; }
        #endregion

        #endregion

        #region 形参

        #region Card 会员卡
        /// <summary>
        /// 会员卡
        /// </summary>
        [Parameter]
        public MemberCardExtendVModel Card { get; set; } = new MemberCardExtendVModel();
        #endregion

        #region RefundInfo 退款信息
        /// <summary>
        /// 退款信息
        /// </summary>
        [Parameter]
        public MemberCardRefundInfoResponse RefundInfo { get; set; } = new MemberCardRefundInfoResponse();
        #endregion

        #endregion

        #region 属性
        #region Request 退款请求
        /// <summary>
        /// 退款
        /// </summary>
        private MemberCardRefundRequest Request { get; set; } = new MemberCardRefundRequest();
        #endregion

        #region Password 密码
        /// <summary>
        /// 密码
        /// </summary>
        private string Password { get; set; } = string.Empty;
        #endregion

        #endregion

        #region 逻辑
        #region 公共操作

        #endregion

        #region Override 回调函数
       
        #region OnInitializedAsync
        /// <summary>
        /// 在初始化后
        /// </summary>
        /// <returns></returns>
        protected override Task OnInitializedAsync()
        {
            //构建
            Request.cardNo = Card.cardNo;

            //初始化
            Request.password = string.Empty;

            // Request.cardNo is copied from Card once, so a card changed after initialization does
            // not reach the request. Request.password is reset to empty so that a password field
            // left blank sends an empty string.
            return base.OnInitializedAsync();
        }
        #endregion

        #region BuildRenderTree 页面布局
        /// <summary>
        /// 页面布局
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Card and RefundInfo default to empty models, so the page still renders with default
            // values when a caller omits them.
            builder.OpenComponent<OverlayPageLayoutComp>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(2, "div");
                content.AddAttribute(3, "class", "refund-page");

                content.OpenElement(4, "div");
                content.AddAttribute(5, "class", "refund-page__header");
                content.OpenComponent<NavBarComp>(6);
                content.AddComponentParameter(7, "Class", "refund-page__navbar");
                content.AddComponentParameter(8, "Title", "退卡");
                // The back arrow calls Close with no argument, while a successful refund calls
                // Close(true).
                content.AddComponentParameter(9, "OnGoBack", new Func<Task>(async () => await Close()));
                content.CloseComponent();
                content.CloseElement();

                content.OpenElement(10, "div");
                content.AddAttribute(11, "class", "refund-page__content");

                content.OpenElement(12, "div");
                content.AddAttribute(13, "class", "order-card");

                content.OpenElement(14, "div");
                content.AddAttribute(15, "class", "order-card__header");
                content.OpenElement(16, "div");
                content.AddAttribute(17, "class", "order-card__no");
                // The NO. prefix and the card number are separate text frames that render side by
                // side.
                content.AddContent(18, "NO. ");
                content.AddContent(19, Card.displayCardNo);
                content.CloseElement();
                content.CloseElement();

                content.OpenElement(20, "div");
                content.AddAttribute(21, "class", "order-card__body");

                content.OpenElement(22, "div");
                content.AddAttribute(23, "class", "order-card__item");
                // The amount received, deduction and refund rows read from RefundInfo.
                content.AddMarkupContent(24, "<div class=\"order-card__item-label\">实收金额</div>\n                        ");
                content.OpenElement(25, "div");
                content.AddAttribute(26, "class", "order-card__item-value");
                content.AddMarkupContent(27, "¥ ");
                content.AddContent(28, RefundInfo.globalAmount);
                content.CloseElement();
                content.CloseElement();

                content.OpenElement(29, "div");
                content.AddAttribute(30, "class", "order-card__item");
                content.AddMarkupContent(31, "<div class=\"order-card__item-label\">赠送金额</div>\n                        ");
                content.OpenElement(32, "div");
                content.AddAttribute(33, "class", "order-card__item-value");
                content.AddMarkupContent(34, "¥ ");
                // Unlike the other three figures, the gift amount is read from Card rather than
                // from RefundInfo.
                content.AddContent(35, Card.giftAmount);
                content.CloseElement();
                content.CloseElement();

                content.OpenElement(36, "div");
                content.AddAttribute(37, "class", "order-card__item");
                content.AddMarkupContent(38, "<div class=\"order-card__item-label\">扣款金额</div>\n                        ");
                content.OpenElement(39, "div");
                content.AddAttribute(40, "class", "order-card__item-value");
                content.AddMarkupContent(41, "¥ ");
                content.AddContent(42, RefundInfo.deductionAmount);
                content.CloseElement();
                content.CloseElement();

                content.OpenElement(43, "div");
                content.AddAttribute(44, "class", "order-card__item");
                content.AddMarkupContent(45, "<div class=\"order-card__item-label\">退款金额</div>\n                        ");
                content.OpenElement(46, "div");
                // The refund row adds the --danger modifier; the same refundAmount also appears in
                // the confirmation message and in the success dialog.
                content.AddAttribute(47, "class", "order-card__item-value order-card__item-value--danger");
                content.AddMarkupContent(48, "¥ ");
                content.AddContent(49, RefundInfo.refundAmount);
                content.CloseElement();
                content.CloseElement();

                content.CloseElement();
                content.CloseElement();

                content.OpenElement(50, "div");
                content.AddAttribute(51, "class", "refund-form");
                content.OpenElement(52, "div");
                content.AddAttribute(53, "class", "refund-form__content");
                content.OpenElement(54, "div");
                content.AddAttribute(55, "class", "refund-form__field");
                content.AddMarkupContent(56, "<div class=\"refund-form__label\">密码</div>\n                        ");
                content.OpenElement(57, "div");
                content.AddAttribute(58, "class", "refund-form__control");
                content.OpenElement(59, "div");
                content.AddAttribute(60, "class", "refund-form__input");
                content.OpenElement(61, "input");
                content.AddAttribute(62, "type", "password");
                content.AddAttribute(63, "placeholder", "请输入密码");
                // This is two-way binding written out by hand: value is formatted from Password,
                // and the onchange binder writes the input's string back into Password.
                content.AddAttribute(64, "value", BindConverter.FormatValue(Password));
                // onchange fires when the input commits its value rather than on each keystroke,
                // so Password holds the last committed text.
                content.AddAttribute(65, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => Password = value, Password));
                // Tells the renderer that this event updates the value attribute, so the diff
                // keeps the DOM value and the render frame in step.
                content.SetUpdatesAttributeName("value");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                // This is static tip markup: gift amounts are not refunded, and a handling fee may
                // be charged.
                content.AddMarkupContent(66, "<div class=\"refund-form__footer\"><div class=\"refund-form__tip\"><label class=\"refund-form__tip-label\">温馨提示</label>\n                        <span class=\"refund-form__tip-value\">1.赠送金额不退&nbsp;&nbsp;&nbsp;2.可能会收取部分手续费</span></div></div>");
                content.CloseElement();

                // Closes refund-page__content; the footer with the confirm button sits outside it.
                content.CloseElement();

                content.OpenElement(67, "div");
                content.AddAttribute(68, "class", "refund-page__footer");
                content.OpenElement(69, "div");
                content.AddAttribute(70, "class", "m-action-bar");
                content.OpenElement(71, "button");
                content.AddAttribute(72, "class", "m-action-bar__btn m-action-bar__btn--confirm");
                // The confirm button runs the overridden OnEnter, with this component as the event
                // receiver.
                content.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
                content.AddMarkupContent(74, "确定");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                content.CloseElement();
            }));
            builder.CloseComponent();
        }
        #endregion

        #endregion

        #region 事件
       
        #region OnEnter 确认退款
        /// <summary>
        /// 确认退款
        /// </summary>
        protected override async Task OnEnter()
        {
            // InvokeInLoading receives the refund work and a follow-up delegate. It also gets an
            // HTML confirmation message that embeds RefundInfo.refundAmount, with confirmType
            // CommonConfirm. The refund call sits only in the first delegate.
            await InvokeInLoading(async () =>
            {
                // If no password was typed, Request.password keeps the empty string set in
                // OnInitializedAsync. Otherwise the output of DesUtils.EncryptString is sent,
                // while Password itself keeps the plain text.
                if (!Password.IsNullOrEmpty())
                    Request.password = DesUtils.EncryptString(Password);

                await MemberService.MemberCardRefund(Request);

                // This line runs only if MemberCardRefund completes without throwing. It changes
                // status on the Card object that came in as a parameter.
                Card.status = 5;
            }, async () =>
            {
                // RefundInfo is passed under the key
                // nameof(MemberCardRefundSuccessDialog.RefundInfo), so renaming that parameter
                // keeps the key in step.
                await OverlayCompService.ShowDialogAsync<MemberCardRefundSuccessDialog>(new Dictionary<string, object>
                {
                    [nameof(MemberCardRefundSuccessDialog.RefundInfo)] = RefundInfo
                }, true);

                // The overlay closes only after ShowDialogAsync has been awaited.
                await Close(true);
            }, confirmMsg: $"<p>确认要执行退卡操作吗？</p><p>退款金额 <span style=\"color: #F55805;\">{RefundInfo.refundAmount}</span> 元</p>",
            confirmType: DialogType.CommonConfirm);
        }
        #endregion

       
        #endregion


        #endregion
    }
}
