/*
 * Renders the home page: a header with the logged-in tenant's name and id, and a grid of shortcut
 * menus. The shortcuts come from the persisted "CustomMenu" sign list, matched against
 * BusinessDefData.AllMenus. The grid always ends with an add tile that opens HomeEditMenuPopup.
 * When the popup returns true, the list is reloaded from storage and the page re-renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using static DALLALIN.RENRIRA.SELVITIA.Common.DataExtend;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages;

[Route("/home")]
public class HomePage : BasePage
{
	private const string CssScope = "b-r9mcsyils4";

	private List<MenuVModel> CustomMenus = [];


	protected override async Task OnInitializedAsync()
	{
		LoadCustomMenu();
		await base.OnInitializedAsync();
	}


	protected override async Task SetCurMenu()
	{
		await NavigationManager.SetCurMenu("home");
	}


	private void LoadCustomMenu()
	{
		// This key is shared with HomeEditMenuPopup, which writes it. Null and empty both give an
		// empty grid that holds only the add tile.
		var menuSigns = PersistenceUtil.Get<List<string>>("CustomMenu", out _);
		if (!menuSigns.IsNullOrEmpty())
		{
			CustomMenus = BusinessDefData.AllMenus.Where(o => menuSigns.Contains(o.Sign)).ToList();
		}
		else
		{
			CustomMenus = [];
		}
	}



	/// <summary>
	/// Clearing LoginUser means IndexPage and LoginPage then treat the user as logged out.
	/// </summary>
	private async Task LoginOut()
	{
		BusinessConsts.LoginUser = null;
		await NavigateTo("login");
	}



	/// <summary>
	/// The popup gets no parameters. A false result, such as closing without confirming, skips the
	/// reload because nothing was saved.
	/// </summary>
	private async Task ShowEditMenuPopup()
	{
		if (await OverlayCompService.ShowPopupAsync<HomeEditMenuPopup, bool>([]))
		{
			LoadCustomMenu();
			StateHasChanged();
		}
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		OpenScoped(builder, 0, "div", "home-page");

		OpenScoped(builder, 3, "div", "home-page__header");
		OpenScoped(builder, 6, "div", "store");
		OpenScoped(builder, 9, "div", "store__title");
		// The null-conditional access renders empty text when no user is logged in, rather than
		// throwing.
		builder.AddContent(12, BusinessConsts.LoginUser?.TenantName);
		builder.CloseElement();
		builder.AddMarkupContent(13, "\n            ");
		OpenScoped(builder, 14, "div", "store__number");
		builder.AddContent(17, BusinessConsts.LoginUser?.TenantId);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(18, "\n    ");

		OpenScoped(builder, 19, "div", "home-page__content");
		OpenScoped(builder, 22, "div", "home-page__content-inner");
		OpenScoped(builder, 25, "div", "section");
		builder.AddMarkupContent(28, "<div class=\"section__title\" b-r9mcsyils4>功能应用</div>\n                ");
		OpenScoped(builder, 29, "div", "section__content");
		OpenScoped(builder, 32, "div", "menu");
		foreach (var menu in CustomMenus)
		{
			builder.OpenElement(35, "div");
			builder.AddAttribute(36, "class", "menu__item " + menu.Class);
			// menu.Class is appended to the base class, so each tile can carry its own extra
			// styling.
			builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await NavigateTo(menu.RedirectUrl, true)));
			builder.AddAttribute(38, CssScope);

			builder.OpenElement(39, "img");
			builder.AddAttribute(40, "class", "menu__icon");
			builder.AddAttribute(41, "src", menu.ImgUrl);
			builder.AddAttribute(42, CssScope);
			builder.CloseElement();
			builder.AddMarkupContent(43, "\n                                ");

			OpenScoped(builder, 44, "p", "menu__title");
			builder.AddContent(47, menu.Name);
			builder.CloseElement();
			builder.AddMarkupContent(48, "\n                                ");
			builder.AddMarkupContent(49, "<div class=\"menu__circle\" b-r9mcsyils4><i class=\"iconfont icon-arrow-right\" b-r9mcsyils4></i></div>");

			builder.CloseElement();
		}

		// This tile is emitted after the loop, so it stays last however many shortcuts there are.
		builder.OpenElement(50, "div");
		builder.AddAttribute(51, "class", "menu__item menu__add-item");
		builder.AddAttribute(52, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowEditMenuPopup));
		builder.AddAttribute(53, CssScope);
		builder.AddMarkupContent(54, "<i class=\"menu__add-icon iconfont icon-add\" b-r9mcsyils4></i>\n                            ");
		builder.AddMarkupContent(55, "<p class=\"menu__add-title\" b-r9mcsyils4>添加功能</p>");
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
	}

	/// <summary>
	/// This uses three consecutive sequence numbers, which sets the spacing of the numbers passed
	/// in by BuildRenderTree.
	/// </summary>
	private static void OpenScoped(RenderTreeBuilder builder, int sequence, string element, string cssClass)
	{
		builder.OpenElement(sequence, element);
		builder.AddAttribute(sequence + 1, "class", cssClass);
		builder.AddAttribute(sequence + 2, CssScope);
	}
}
