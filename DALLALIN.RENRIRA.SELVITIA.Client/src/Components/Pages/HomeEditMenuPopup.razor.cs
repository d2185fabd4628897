/*
 * Shows a popup that lets the user choose which menus from BusinessDefData.AllMenus appear as
 * shortcuts, keyed by their Sign. The chosen signs are read from the persisted "CustomMenu" list
 * when the popup starts and are edited only in memory. Each click either removes a sign or adds
 * one, then LoadMenu rebuilds both visible lists from the sign list. The edited list is written
 * back to the same key only when the confirm button runs OnEnter. HomePage reads that key again
 * when the popup returns true.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using static DALLALIN.RENRIRA.SELVITIA.Common.DataExtend;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages;

public class HomeEditMenuPopup : BaseOverlayComp
{
	private const string CssScope = "b-0vjj1xq0xk";

	/// <summary>
	/// CustomMenuSigns is the single source of truth; CustomMenus and LeaveMenus are derived from
	/// it by LoadMenu and must be rebuilt after every change to it.
	/// </summary>
	private List<string> CustomMenuSigns = [];
	private List<MenuVModel> CustomMenus = [];
	private Dictionary<string, List<MenuVModel>> LeaveMenus = [];


	protected override async Task OnInitializedAsync()
	{
		// A missing or null stored value falls back to an empty list, so every menu starts in the
		// "add" section.
		CustomMenuSigns = PersistenceUtil.Get<List<string>>("CustomMenu", out _) ?? [];

		LoadMenu();
		await base.OnInitializedAsync();
	}




	/// <summary>
	/// Remove drops only the first matching sign; the add handler never inserts a sign that is
	/// already present, so one removal is enough.
	/// </summary>
	private Task DelCustomMenu(MenuVModel menu)
	{
		CustomMenuSigns.Remove(menu.Sign);
		LoadMenu();
		StateHasChanged();
		return Task.CompletedTask;
	}


	/// <summary>
	/// Only menus absent from CustomMenuSigns are rendered with this handler, so a click cannot add
	/// the same sign twice.
	/// </summary>
	private Task AddCustomMenu(MenuVModel menu)
	{
		CustomMenuSigns.Add(menu.Sign);
		LoadMenu();

		StateHasChanged();
		return Task.CompletedTask;
	}

	private void LoadMenu()
	{
		// Both lists keep the order of AllMenus, not the order of the clicks. For example, with
		// AllMenus A, B, C and signs added as C then A, CustomMenus shows A, C. The remaining
		// menus are grouped by GroupName, one section per key.
		CustomMenus = BusinessDefData.AllMenus.Where(o => CustomMenuSigns.Contains(o.Sign)).ToList();
		LeaveMenus = BusinessDefData.AllMenus.Where(o => !CustomMenuSigns.Contains(o.Sign)).ToList()
			.GroupBy(o => o.GroupName).ToDictionary(g => g.Key, g => g.ToList());
	}

	/// <summary>
	/// Nothing is saved before this point, so closing through OnClose discards the edits. Passing
	/// true to Close is what makes the caller reload its menus.
	/// </summary>
	protected override async Task OnEnter()
	{
		PersistenceUtil.Set("CustomMenu", CustomMenuSigns);

		await Close(true);
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<PopupLayoutComp>(0);
		builder.AddComponentParameter(1, "Title", "编辑常用功能");
		builder.AddComponentParameter(2, "Style", "height: 80vh;");
		builder.AddComponentParameter(3, "OnClose", new Func<Task>(Close));
		builder.AddComponentParameter(4, "Content", new RenderFragment(BuildContent));
		builder.AddComponentParameter(74, "Footer", new RenderFragment(BuildFooter));
		builder.CloseComponent();
	}

	/// <summary>
	/// The closes after each loop match the opens before it: four closes after the first loop leave
	/// only "section" open, and the final close ends it.
	/// </summary>
	private void BuildContent(RenderTreeBuilder builder)
	{
		OpenScoped(builder, 5, "div", "section");

		OpenScoped(builder, 8, "div", "section__module");
		builder.AddMarkupContent(11, "<div class=\"section__module-title\" b-0vjj1xq0xk>常用功能</div>\r\n\t\t\t\t");
		OpenScoped(builder, 12, "div", "section__module-content");
		OpenScoped(builder, 15, "div", "added-menu");
		OpenScoped(builder, 18, "div", "added-menu__grid");
		foreach (var menu in CustomMenus)
		{
			builder.OpenElement(21, "div");
			builder.AddAttribute(22, "class", "added-menu__item");
			// The foreach variable is a new variable on each pass, so each item's handler removes
			// its own menu and not the last one in the list.
			builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DelCustomMenu(menu)));
			builder.AddAttribute(24, CssScope);

			builder.OpenElement(25, "img");
			builder.AddAttribute(26, "class", "added-menu__icon");
			builder.AddAttribute(27, "src", menu.ImgUrl);
			builder.AddAttribute(28, CssScope);
			builder.CloseElement();
			builder.AddMarkupContent(29, "\r\n\t\t\t\t\t\t\t\t\t");

			OpenScoped(builder, 30, "p", "added-menu__title");
			builder.AddContent(33, menu.Name);
			builder.CloseElement();
			builder.AddMarkupContent(34, "\r\n\t\t\t\t\t\t\t\t\t<i class=\"added-menu__remove-icon iconfont icon-close-solid\" b-0vjj1xq0xk></i>");

			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(35, "\r\n\t\t\t");

		OpenScoped(builder, 36, "div", "section__module");
		builder.AddMarkupContent(39, "<div class=\"section__module-title\" b-0vjj1xq0xk>添加功能</div>\r\n\t\t\t\t");
		OpenScoped(builder, 40, "div", "section__module-content");
		OpenScoped(builder, 43, "div", "menu");
		foreach (var group in LeaveMenus)
		{
			OpenScoped(builder, 46, "div", "menu__category");
			OpenScoped(builder, 49, "div", "menu__category-title");
			builder.AddContent(52, group.Key);
			builder.CloseElement();
			builder.AddMarkupContent(53, "\r\n\t\t\t\t\t\t\t\t");
			OpenScoped(builder, 54, "div", "menu__category-content");
			OpenScoped(builder, 57, "div", "menu__grid");
			foreach (var menu in group.Value)
			{
				builder.OpenElement(60, "div");
				builder.AddAttribute(61, "class", "menu__item");
				builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddCustomMenu(menu)));
				builder.AddAttribute(63, CssScope);

				builder.OpenElement(64, "img");
				builder.AddAttribute(65, "class", "menu__icon");
				builder.AddAttribute(66, "src", menu.ImgUrl);
				builder.AddAttribute(67, CssScope);
				builder.CloseElement();
				builder.AddMarkupContent(68, "\r\n\t\t\t\t\t\t\t\t\t\t\t\t");

				OpenScoped(builder, 69, "span", "menu__title");
				builder.AddContent(72, menu.Name);
				builder.CloseElement();
				builder.AddMarkupContent(73, "\r\n\t\t\t\t\t\t\t\t\t\t\t\t<i class=\"menu__add-icon iconfont icon-add-solid\" b-0vjj1xq0xk></i>");

				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
	}

	private void BuildFooter(RenderTreeBuilder builder)
	{
		OpenScoped(builder, 75, "div", "m-action-bar");
		builder.OpenElement(78, "button");
		builder.AddAttribute(79, "class", "m-action-bar__btn m-action-bar__btn--confirm");
		builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
		builder.AddAttribute(81, CssScope);
		builder.AddMarkupContent(82, "完成");
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Each call uses three sequence numbers (sequence, +1, +2), which is why callers step their
	/// numbers by three.
	/// </summary>
	private static void OpenScoped(RenderTreeBuilder builder, int sequence, string element, string cssClass)
	{
		builder.OpenElement(sequence, element);
		builder.AddAttribute(sequence + 1, "class", cssClass);
		builder.AddAttribute(sequence + 2, CssScope);
	}
}
