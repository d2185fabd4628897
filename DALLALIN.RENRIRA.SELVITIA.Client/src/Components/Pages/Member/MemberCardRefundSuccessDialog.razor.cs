/*
 * A CommonConfirmDialog variant that shows a success icon, a title and RefundInfo.refundAmount.
 * OnInitializedAsync sets the inherited header, button and ChildContent settings, and ChildContent
 * is given CustomChildContent. BuildRenderTree renders whatever the base class's GetContent
 * returns.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Member;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member;

public class MemberCardRefundSuccessDialog : CommonConfirmDialog
{
    #region 构造函数 - 初始化 - 数据
    #region OnInitializedAsync
    /// <summary>
    /// 在初始化后
    /// </summary>
    /// <returns></returns>
    protected override async Task OnInitializedAsync()
    {
        // The header and confirm button are switched off and the cancel button is relabelled OK.
        // The custom fragment is assigned before the base initialization runs.
        ShowHeader = false;
        ShowConfirmBtn = false;
        CancelBtnText = "确定";
        ChildContent = CustomChildContent;
        await base.OnInitializedAsync();
    }
    #endregion
    #endregion

    #region 形参
    #region RefundInfo 退款信息
    /// <summary>
    /// 退款信息
    /// </summary>
    [Parameter]
    public MemberCardRefundInfoResponse RefundInfo { get; set; }
    #endregion

    #endregion

    #region 属性
    #region CustomChildContent 自定义内容
    /// <summary>
    /// 自定义内容
    /// </summary>
    private RenderFragment CustomChildContent => builder =>
        {
            // Sequence numbers step by 10 and belong to this fragment only. RefundInfo has no
            // default, so it must be passed in or the read below throws.
            builder.OpenElement(10, "div");
            builder.AddAttribute(20, "class", "b-mas-result");

            builder.AddMarkupContent(30, @"<div class=""b-mas-result__header""><img class=""b-mas-result__icon"" src=""/images/result/success.png"" />
            <div class=""b-mas-result__title"">退款成功</div></div>
        ");
            builder.OpenElement(40, "div");
            builder.AddAttribute(50, "class", "b-mas-result__content");

            builder.OpenElement(60, "div");
            builder.AddAttribute(70, "class", "b-mas-result__info");
            
            builder.OpenElement(80, "div");
            builder.AddAttribute(90, "class", "b-mas-result__info-item");
            builder.AddMarkupContent(100, @"<div class=""b-mas-result__label"">应退款</div>
                    ");
            builder.OpenElement(110, "div");
            builder.AddAttribute(120, "class", "b-mas-result__value b-mas-result__value--amount");
            // The label reads amount to refund. The value is interpolated into a string, so it
            // shows as its default ToString text.
            builder.AddContent(130, $"{RefundInfo.refundAmount}");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        };
    #endregion
    #endregion

    #region 逻辑

    #region BuildRenderTree 页面布局
    /// <summary>
    /// 页面布局
    /// </summary>
    /// <param name="builder"></param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The tree is whatever GetContent returns; CustomChildContent reaches the base class only
        // through the ChildContent set during initialization.
        builder.AddContent(0, GetContent());
    }
    #endregion

    #endregion
}
