/*
 * Provides the login form at "/" and "/login". On start it sends a user who is already logged in
 * to home and pre-fills the form from a persisted LoginVModel. It also passes the root element's
 * Id to a script "init" call. The three text inputs are bound by hand to fields of Login, and the
 * checkbox is bound to IsRemember. The button runs CommonService.Login inside a loading wrapper
 * and then navigates home.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using static DALLALIN.RENRIRA.SELVITIA.Common.DataExtend;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages;

[ModuleAutoLoader]
[Layout(typeof(NormalLayout))]
[Route("/login")]
[Route("/")]
public class LoginPage : BasePage
{
	private const string CssScope = "b-2hk5oal1t1";

	LoginVModel Login { get; set; } = new();
	bool IsRemember { get; set; } = true;

	[Inject]
	CommonService CommonService { get; set; }



	protected override async Task OnInitializedAsync()
	{
		// There is no return after this navigation, so the rest of the method, including loading
		// the saved form, still runs.
		if (BusinessConsts.LoginUser != null)
		{
			await NavigateTo("home");
		}

		// The storage key is the text "LoginUser" produced by nameof. The out flag, not a null
		// check, decides whether the fresh empty model is replaced.
		var login = PersistenceUtil.Get<LoginVModel>(nameof(BusinessConsts.LoginUser), out var result);
		if (result)
		{
			Login = login;
		}
		await base.OnInitializedAsync();
	}
	/// <summary>
	/// The same Id is written as the root div's id attribute, so the script call receives the
	/// identifier of this page's element.
	/// </summary>
	protected override async Task InvokeInitAsync()
	{
		await InvokeVoidAsync("init", Id);
	}



	/// <summary>
	/// NavigateTo sits inside the same lambda after Login, so if Login throws, the navigation line
	/// is never reached.
	/// </summary>
	async Task DoLogin()
	{
		await InvokeInLoading(async () =>
		{
			await CommonService.Login(Login, IsRemember);

			await NavigateTo("home");
		}, null, confirmType: DialogType.CommonConfirm, loadingMsg: "正在登录...");
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "login-page");
		builder.AddAttribute(2, "id", Id);
		builder.AddAttribute(3, CssScope);
		builder.AddMarkupContent(4, "<div class=\"login-page__header\" b-2hk5oal1t1><div class=\"logo\" b-2hk5oal1t1><img class=\"logo__app\" src=\"/images/logo/logo_app.png\" alt=\"app logo\" b-2hk5oal1t1>\n            <img class=\"logo__description\" src=\"/images/logo/logo_description.png\" alt=\"app description\" b-2hk5oal1t1></div></div>\n    ");

		builder.OpenElement(5, "div");
		builder.AddAttribute(6, "class", "login-page__content");
		builder.AddAttribute(7, CssScope);

		builder.OpenElement(8, "div");
		builder.AddAttribute(9, "class", "login-form");
		builder.AddAttribute(10, CssScope);

		// The tenant line appears only when the model has a non-empty tenantName, which in this
		// code can only come from the saved model.
		if (!Login.tenantName.IsNullOrEmpty())
		{
			builder.OpenElement(11, "div");
			builder.AddAttribute(12, "class", "login-form__info");
			builder.AddAttribute(13, CssScope);
			builder.AddMarkupContent(14, "<i class=\"iconfont icon-merchant\" b-2hk5oal1t1></i>\n                    ");
			builder.OpenElement(15, "span");
			builder.AddAttribute(16, CssScope);
			builder.AddContent(17, Login.tenantName);
			builder.CloseElement();
			builder.CloseElement();
		}

		BuildInput(builder, 18, "text", "请输入商户编码", Login.tenantId, value => Login.tenantId = value);
		builder.AddMarkupContent(27, "\n            ");
		BuildInput(builder, 28, "text", "请输入用户名", Login.userName, value => Login.userName = value);
		builder.AddMarkupContent(37, "\n            ");
		BuildInput(builder, 38, "password", "请输入密码", Login.password, value => Login.password = value);
		builder.AddMarkupContent(47, "\n            ");

		builder.OpenElement(48, "div");
		builder.AddAttribute(49, "class", "login-form__remenber");
		builder.AddAttribute(50, CssScope);
		builder.OpenComponent<MudBlazor.MudCheckBox<bool>>(51);
		builder.AddComponentParameter(52, "Class", "login-form__remenber-checkbox");
		builder.AddComponentParameter(53, "Label", "记住我");
		builder.AddComponentParameter(54, "Size", MudBlazor.Size.Small);
		builder.AddComponentParameter(55, "Color", MudBlazor.Color.Primary);
		builder.AddComponentParameter(56, "UncheckedColor", MudBlazor.Color.Inherit);
		// Value plus ValueChanged form a two-way binding, so the checkbox starts checked because
		// IsRemember defaults to true.
		builder.AddComponentParameter(57, "Value", IsRemember);
		builder.AddComponentParameter(58, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => IsRemember = value));
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(59, "\n            ");

		builder.OpenElement(60, "button");
		builder.AddAttribute(61, "class", "login-form__button");
		builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DoLogin));
		builder.AddAttribute(63, CssScope);
		builder.AddMarkupContent(64, "登录");
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	private void BuildInput(RenderTreeBuilder builder, int sequence, string type, string placeholder, string value, Action<string> setValue)
	{
		builder.OpenElement(sequence, "div");
		builder.AddAttribute(sequence + 1, "class", "login-form__input");
		builder.AddAttribute(sequence + 2, CssScope);
		builder.OpenElement(sequence + 3, "input");
		builder.AddAttribute(sequence + 4, "type", type);
		builder.AddAttribute(sequence + 5, "placeholder", placeholder);
		builder.AddAttribute(sequence + 6, "value", BindConverter.FormatValue(value));
		// The binder fires on the DOM change event, which comes when the field is committed, not
		// on each keystroke; it then writes the text through setValue into Login.
		builder.AddAttribute(sequence + 7, "onchange", EventCallback.Factory.CreateBinder(this, setValue, value));
		// This must directly follow the onchange attribute; it tells the renderer that the handler
		// updates "value", so the diff keeps the input's value in step with the field.
		builder.SetUpdatesAttributeName("value");
		builder.AddAttribute(sequence + 8, CssScope);
		builder.CloseElement();
		builder.CloseElement();
	}
}
