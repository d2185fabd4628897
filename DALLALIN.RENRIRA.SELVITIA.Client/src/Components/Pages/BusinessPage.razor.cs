/*
 * Routed page at /business that lists business menus by group. On initialisation it filters
 * BusinessDefData.AllMenus to entries whose PageName is "业务" and groups them by GroupName.
 * Rendering builds a header, then one category per group with a title and a grid of items. Each
 * item shows an icon and a name and navigates to its RedirectUrl when clicked. Every element
 * carries the CssScope attribute so scoped styles apply.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages
{
    /// <summary>
    /// MPA路由页面 业务
    /// </summary>
    [Microsoft.AspNetCore.Components.Route("/business")]
    public class BusinessPage:BasePage
    {
        /// <summary>
        /// Attribute name added to every element and to the inline markup, so the page's scoped CSS
        /// selectors match. It must match the stylesheet.
        /// </summary>
        private const string CssScope = "b-h65p10o218";

        private Dictionary<string, List<MenuVModel>> Menus = new();

        protected override Task OnInitializedAsync()
        {
            // ToDictionary rejects a null key, so every matching menu needs a non-null GroupName.
            // Menus with another PageName are dropped.
            Menus = BusinessDefData.AllMenus.Where(o => o.PageName == "业务").GroupBy(o => o.GroupName).ToDictionary(g => g.Key, g => g.ToList());
            return base.OnInitializedAsync();
        }
        /// <summary>
        /// Marks "business" as the current menu. BasePage calls this before loading the module.
        /// </summary>
        protected override async Task SetCurMenu()
        {
            await NavigationManager.SetCurMenu("business");
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "business-page");
            builder.AddAttribute(2, CssScope);
            builder.AddMarkupContent(3, "<div class=\"business-page__header\" " + CssScope + "><div class=\"business-page__title\" " + CssScope + ">业务</div></div>\n    ");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "business-page__content");
            builder.AddAttribute(6, CssScope);

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "business-page__content-inner");
            builder.AddAttribute(9, CssScope);

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "menu");
            builder.AddAttribute(12, CssScope);

            // The sequence numbers stay fixed inside loops, as Blazor's diffing expects. No keys
            // are set, so repeated items are matched by position.
            foreach (var group in Menus)
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "menu__category");
                builder.AddAttribute(15, CssScope);

                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "menu__category-title");
                builder.AddAttribute(18, CssScope);
                builder.AddContent(19, group.Key);
                builder.CloseElement();
                builder.AddMarkupContent(20, "\n                    ");

                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "menu__category-content");
                builder.AddAttribute(23, CssScope);

                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "menu__grid");
                builder.AddAttribute(26, CssScope);

                foreach (var menu in group.Value)
                {
                    builder.OpenElement(27, "div");
                    builder.AddAttribute(28, "class", "menu__item");
                    // Each iteration captures its own menu variable, so every item navigates to
                    // its own RedirectUrl.
                    builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await NavigateTo(menu.RedirectUrl, "")));
                    builder.AddAttribute(30, CssScope);

                    builder.OpenElement(31, "img");
                    builder.AddAttribute(32, "class", "menu__icon");
                    builder.AddAttribute(33, "src", menu.ImgUrl);
                    builder.AddAttribute(34, CssScope);
                    builder.CloseElement();
                    builder.AddMarkupContent(35, "\n                                    ");

                    builder.OpenElement(36, "span");
                    builder.AddAttribute(37, "class", "menu__title");
                    builder.AddAttribute(38, CssScope);
                    builder.AddContent(39, menu.Name);
                    builder.CloseElement();

                    builder.CloseElement();
                }

                // Closes the grid, the category content and the category, in that order.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Closes the menu, the inner content, the content and the page root, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
