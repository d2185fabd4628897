/*
 * A page that builds a quick inventory request by letting the user pick a warehouse and type an
 * optional note, both written straight into SubmitData. The render tree is built by hand and has
 * three parts: a header with a nav bar, a content area holding the two fields, and a footer with
 * one button. That button calls SelectProduct, which opens a product-list overlay and passes
 * SubmitData to it. A warehouse must be chosen first, because SelectProduct shows an error and
 * stops while warehouseId is 0.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Inventory.InventoryQuick;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Model.Enums;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Inventory;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Layout;
using MudBlazor;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.FieldSelect;

[Route("/inventory/quick/add")]
[Layout(typeof(NormalLayout))]
public class QuickInventoryAddPage : BasePage
{
    /// <summary>
    /// Added as a valueless attribute to every HTML element this page renders, but not to
    /// components, so scoped styles can match them.
    /// </summary>
    private const string ScopeId = "b-2ej7n063ya";

    /// <summary>
    /// Both field bindings and the overlay read and write this one property, so the request is
    /// built up across the page and the popup.
    /// </summary>
    private QuickInventorySubmitRequest SubmitData { get; set; } = new();

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    private async Task SelectProduct()
    {
        // A warehouseId of 0 is treated as no warehouse chosen, so the overlay is never opened
        // without one.
        if (SubmitData.warehouseId == 0)
        {
            await ShowError("请选择仓库");
            return;
        }

        // The request goes in as the overlay's "SubmitData" parameter, so the product list works
        // with the warehouse and note entered here.
        await OverlayCompService.ShowPopupAsync<QuickCheckProductListOverlayPage>(new Dictionary<string, object>
        {
            ["SubmitData"] = this.SubmitData
        });
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals that Blazor uses to diff renders. They keep counting
        // up through the ChildContent lambdas so that no number is used twice.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "b-oa-page");
        builder.AddAttribute(2, ScopeId);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "b-oa-page__header");
        builder.AddAttribute(5, ScopeId);
        builder.OpenComponent<NavBarComp>(6);
        builder.AddComponentParameter(7, "Title", "新建快速盘点单");
        builder.AddComponentParameter(8, "BackUrl", "inventory/quick/list");
        // Stores the rendered nav bar in RefNavBarComp, which is declared outside this class.
        builder.AddComponentReferenceCapture(9, component => RefNavBarComp = (NavBarComp)component);
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(10, "\n    ");

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "b-oa-page__content");
        builder.AddAttribute(13, ScopeId);

        builder.OpenComponent<FieldComp>(14);
        builder.AddComponentParameter(15, "Label", "盘点仓库");
        builder.AddComponentParameter(16, "Required", true);
        builder.AddAttribute(17, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<FieldSelectWarehouseComp>(18);
            content.AddComponentParameter(19, "Required", true);
            content.AddComponentParameter(20, "SelectedValue", SubmitData.warehouseId);
            // Creating the callback with this as receiver makes the page re-render after the
            // selector reports a new id.
            content.AddComponentParameter(21, "SelectedValueChanged", EventCallback.Factory.Create<long>(this, (long value) =>
            {
                SubmitData.warehouseId = value;
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();

        builder.AddMarkupContent(22, "\n        ");

        builder.OpenComponent<FieldComp>(23);
        builder.AddComponentParameter(24, "Label", "备注");
        builder.AddComponentParameter(25, "ShowArrow", false);
        builder.AddAttribute(26, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(27, "input");
            content.AddAttribute(28, "class", "m-field-input");
            content.AddAttribute(29, "placeholder", "请输入备注");
            content.AddAttribute(30, "value", BindConverter.FormatValue(SubmitData.description));
            // The binder is given the current description and writes the new text back when
            // onchange fires. That happens when the input commits its value, not on each
            // keystroke.
            content.AddAttribute<ChangeEventArgs>(31, "onchange", EventCallback.Factory.CreateBinder(this, (string value) =>
            {
                SubmitData.description = value;
            }, SubmitData.description));
            // Tells the renderer that this onchange handler updates "value", giving two-way
            // binding like @bind.
            content.SetUpdatesAttributeName("value");
            content.AddAttribute(32, ScopeId);
            content.CloseElement();
        }));
        builder.CloseComponent();

        builder.CloseElement();

        builder.AddMarkupContent(33, "\n    ");

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "b-oa-page__footer");
        builder.AddAttribute(36, ScopeId);
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "m-action-bar");
        builder.AddAttribute(39, ScopeId);
        builder.OpenElement(40, "button");
        builder.AddAttribute(41, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        // The footer confirm button is the only way forward from this page.
        builder.AddAttribute<MouseEventArgs>(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SelectProduct));
        builder.AddAttribute(43, ScopeId);
        builder.AddMarkupContent(44, "下一步");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
