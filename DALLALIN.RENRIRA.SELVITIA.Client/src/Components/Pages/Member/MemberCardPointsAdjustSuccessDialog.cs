/*
 * Shows a success summary after a member's points are adjusted, as a variant of the shared confirm
 * dialog. Initialization hides the header and confirm button, sets the cancel button text, and
 * hands the base dialog a custom render fragment as its child content. When rendered, that
 * fragment reads the five parameters and builds four label/value rows: member, adjusted points,
 * points before and points after.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using DALLALIN.RENRIRA.SELVITIA.Business;

using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member
{
    public class MemberCardPointsAdjustSuccessDialog : CommonConfirmDialog
    {
        /// <summary>
        /// Added as a valueless attribute to every element this class emits, so the dialog's scoped
        /// style rules match the hand-built markup.
        /// </summary>
        private const string CssScope = "b-0haq8515ng";

        /// <summary>
        /// Whitespace markup placed between info rows, matching the spacing a markup template would
        /// produce.
        /// </summary>
        private const string ItemSeparator = "\n                ";

        /// <summary>
        /// Dialog options and the child fragment are assigned before the base initialization runs,
        /// so the base sees them already set.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            ShowHeader= false;
            ShowConfirmBtn= false;
            CancelBtnText= "确定";
            ChildContent= CustomChildContent;
            await base.OnInitializedAsync();
        }

        [Parameter]
        public string MemberName { get; set; }

        [Parameter]
        public int AdjustType { get; set; }

        [Parameter]
        public decimal BeforeAdjustValue { get; set; }

        [Parameter]
        public decimal AdjustValue { get; set; }

        [Parameter]
        public decimal AfterAdjustValue { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Renders whatever GetContent returns; the rows come from CustomChildContent through
            // ChildContent.
            builder.AddContent(0, GetContent());
        }

        /// <summary>
        /// Uses three sequence numbers: the element at sequence, the class at sequence+1 and the
        /// scope attribute at sequence+2. Callers therefore skip ahead by three, e.g. OpenDiv at 1
        /// uses 1–3, and the next call starts at 4.
        /// </summary>
        private static void OpenDiv(RenderTreeBuilder builder, int sequence, string cssClass)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, CssScope);
        }

        private static string LabelMarkup(string label)
        {
            // The label is joined into raw markup without encoding, so only fixed text is passed
            // here.
            return "<div class=\"b-mas-result__label\" " + CssScope + ">" + label + "</div>\n                    ";
        }

        private RenderFragment CustomChildContent
        {
            get
            {
                return builder =>
                {
                    OpenDiv(builder, 1, "b-mas-result");
                    // The header is static markup, so one markup block replaces separate elements
                    // and takes a single sequence number.
                    builder.AddMarkupContent(4,
                        "<div class=\"b-mas-result__header\" " + CssScope + "><img class=\"b-mas-result__icon\" src=\"/images/result/success.png\" " + CssScope + ">\n" +
                        "            <div class=\"b-mas-result__title\" " + CssScope + ">积分调整成功</div></div>\n        ");
                    OpenDiv(builder, 5, "b-mas-result__content");
                    OpenDiv(builder, 8, "b-mas-result__info");

                    // Member
                    OpenDiv(builder, 11, "b-mas-result__info-item");
                    builder.AddMarkupContent(14, LabelMarkup("会员"));
                    OpenDiv(builder, 15, "b-mas-result__value");
                    builder.AddContent(18, MemberName);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(19, ItemSeparator);

                    // Adjusted points
                    OpenDiv(builder, 20, "b-mas-result__info-item");
                    OpenDiv(builder, 23, "b-mas-result__label");
                    // The label text is the adjust-type name from the business data followed by
                    // the word for points.
                    builder.AddContent(26, BusinessDefData.GetPointAdjustTypeName(AdjustType));
                    builder.AddMarkupContent(27, "积分");
                    builder.CloseElement();
                    builder.AddMarkupContent(28, "\n                    ");
                    OpenDiv(builder, 29, "b-mas-result__value");
                    // When AdjustType is 2, this row shows the balance before the adjustment; for
                    // any other type it shows the adjustment amount.
                    builder.AddContent(32, AdjustType == 2 ? BeforeAdjustValue : AdjustValue);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(33, ItemSeparator);

                    // Points before the adjustment
                    OpenDiv(builder, 34, "b-mas-result__info-item");
                    builder.AddMarkupContent(37, LabelMarkup("操作前积分"));
                    OpenDiv(builder, 38, "b-mas-result__value");
                    builder.AddContent(41, BeforeAdjustValue);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.AddMarkupContent(42, ItemSeparator);

                    // Points after the adjustment
                    OpenDiv(builder, 43, "b-mas-result__info-item");
                    builder.AddMarkupContent(46, LabelMarkup("操作后积分"));
                    OpenDiv(builder, 47, "b-mas-result__value b-mas-result__value--amount");
                    builder.AddContent(50, AfterAdjustValue);
                    builder.CloseElement();
                    builder.CloseElement();

                    // These three closes end the info, content and outer result divs, in that
                    // order.
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                };
            }
        }
    }
}
