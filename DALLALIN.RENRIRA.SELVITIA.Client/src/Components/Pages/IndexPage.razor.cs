/*
 * Redirects at once to the login or home page, depending on whether BusinessConsts.LoginUser is
 * set; it renders nothing itself.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages;

[Layout(typeof(BaseLayout))]
[Route("/index")]
public class IndexPage : BasePage
{
	protected override async Task OnInitializedAsync()
	{
		if (BusinessConsts.LoginUser == null)
		{
			await NavigateTo("login");
		}
		else
		{
			await NavigateTo("home");
		}
		await base.OnInitializedAsync();
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
	}
}
