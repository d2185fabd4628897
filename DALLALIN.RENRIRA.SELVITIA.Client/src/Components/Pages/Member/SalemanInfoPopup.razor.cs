/*
 * Shows a popup with a salesperson's details. The avatar, name, position and station all come from
 * static markup, and the footer holds two action buttons. The popup's close action is wired to the
 * overlay's Close.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member
{
    public class SalemanInfoPopup : BaseOverlayComp
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PopupLayoutComp>(0);
            builder.AddComponentParameter(1, "Title", "营业员信息");
            // Sets the popup height to 60 percent of the viewport height.
            builder.AddComponentParameter(2, "Style", "height: 60vh;");
            builder.AddComponentParameter(3, "OnClose", (Func<Task>)Close);
            builder.AddAttribute(4, "Content", (RenderFragment)(content =>
            {
                // The whole body is emitted as one static markup block carrying the scoped-CSS
                // attribute, so the renderer treats it as a single unit with no bound values.
                content.AddMarkupContent(5, "<div class=\"saleman\" b-1asdsm47nn><div class=\"saleman__basic\" b-1asdsm47nn><img class=\"saleman__avatar\" src=\"/images/member/recharge/saleman_avatar.png\" b-1asdsm47nn>\n                <div class=\"saleman__name\" b-1asdsm47nn>张三</div></div>\n            <div class=\"saleman__detail\" b-1asdsm47nn><div class=\"saleman__detail-item\" b-1asdsm47nn><div class=\"saleman__detail-label\" b-1asdsm47nn>员工职位：</div>\n                    <div class=\"saleman__detail-value\" b-1asdsm47nn>导购员</div></div>\n                <div class=\"saleman__detail-item\" b-1asdsm47nn><div class=\"saleman__detail-label\" b-1asdsm47nn>员工工位：</div>\n                    <div class=\"saleman__detail-value\" b-1asdsm47nn>310002</div></div></div></div>");
            }));
            builder.AddAttribute(6, "Footer", (RenderFragment)(footer =>
            {
                // The footer is also static markup: a cancel-style button and a confirm-style
                // button inside the shared action bar.
                footer.AddMarkupContent(7, "<div class=\"m-action-bar\" b-1asdsm47nn><button class=\"m-action-bar__btn m-action-bar__btn--cancel\" b-1asdsm47nn>\n                取消导购\n            </button>\n            <button class=\"m-action-bar__btn m-action-bar__btn--confirm\" b-1asdsm47nn>\n                更换导购\n            </button></div>");
            }));
            builder.CloseComponent();
        }
    }
}
