/*
 * Renders a filter popup for wholesale sales queries whose inputs write straight into the
 * RequestData object supplied by the parent. The parent's instance therefore changes as soon as a
 * field is edited, before either footer button is pressed. The reset button reinitialises that
 * same object and notifies the parent. The confirm button notifies the parent, starts the search
 * and closes the popup. The whole UI is built by hand with RenderTreeBuilder rather than Razor
 * markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.Wholesale;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Wholesale.WholesaleSell;

public class WholesaleSellFilterPopup : BaseOverlayComp
{
    /// <summary>
    /// Added as a valueless attribute only to elements this component emits itself (the input, the
    /// footer div and its buttons), so style rules keyed to it match those elements and not the
    /// inner markup of child components.
    /// </summary>
    private const string ScopeAttribute = "b-fd8edshtdm";

    [Parameter]
    public WholesaleSellQueryRequest RequestData { get; set; }
    
    [Parameter]
    public EventCallback<WholesaleSellQueryRequest> RequestDataChanged { get; set; }
    
    [Parameter]
    public Func<WholesaleSellQueryRequest, Task> OnSearch { get; set; }
    
    /// <summary>
    /// Order matters: the parent hears of the final values first, then the search runs with them,
    /// then the popup closes. The task returned by OnSearch is not awaited, so Close runs without
    /// waiting for the search to finish.
    /// </summary>
    protected override async Task OnEnter()
    {
        await this.RequestDataChanged.InvokeAsync(this.RequestData);
        this.OnSearch?.Invoke(this.RequestData);
        await this.Close();
    }

    
    /// <summary>
    /// Clears the filters in place and tells the parent, but neither searches nor closes, so the
    /// user can keep editing.
    /// </summary>
    private async Task Reset()
    {
        this.RequestData.Init();
        await this.RequestDataChanged.InvokeAsync(this.RequestData);
    }

    /// <summary>
    /// Sequence numbers must stay the same for each source position across renders so the diff can
    /// match frames. Footer uses 45 while the fragments carry their own numbers, because each
    /// fragment is built in a separate builder pass.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PopupLayoutComp>(0);
        builder.AddComponentParameter(1, "Style", "height: 70vh;");
        builder.AddComponentParameter(2, "Title", "筛选");
        // Closing through the layout's own close control skips both notification and search, but
        // edits already written into RequestData remain.
        builder.AddComponentParameter(3, "OnClose", new Func<Task>(this.Close));
        builder.AddAttribute(4, "Content", (RenderFragment)this.BuildFilterContent);
        builder.AddAttribute(45, "Footer", (RenderFragment)this.BuildFooter);
        builder.CloseComponent();
    }

    private void BuildFilterContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FilterLayoutComp>(5);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)this.BuildFilterItems);
        builder.CloseComponent();
    }

    private void BuildFilterItems(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FilterItemComp>(7);
        builder.AddComponentParameter(8, "Title", "快捷日期");
        // The shortcut picker binds the non-nullable startTime and endTime pair, which is separate
        // from the nullable StarTime and EndTime pair bound by the range picker below.
        builder.AddAttribute(9, "Content", (RenderFragment)(content =>
        {
            content.OpenComponent<DateShortcutComp>(10);
            content.AddComponentParameter(11, "Type", TagType.Filter);
            content.AddComponentParameter(12, "StartTime", this.RequestData.startTime);
            // Creating the callback with this as receiver makes this component re-render after the
            // assignment, so the picker receives the new value on the next render.
            content.AddComponentParameter(13, "StartTimeChanged",
                EventCallback.Factory.Create<DateTime>(this, value => this.RequestData.startTime = value));
            content.AddComponentParameter(14, "EndTime", this.RequestData.endTime);
            content.AddComponentParameter(15, "EndTimeChanged",
                EventCallback.Factory.Create<DateTime>(this, value => this.RequestData.endTime = value));
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(16, "\n            ");

        builder.OpenComponent<FilterItemComp>(17);
        builder.AddComponentParameter(18, "Title", "日期区间");
        builder.AddAttribute(19, "Content", (RenderFragment)(content =>
        {
            content.OpenComponent<DateRangeComp>(20);
            content.AddComponentParameter(21, "Type", DateRangeType.Filter);
            content.AddComponentParameter(22, "StarDate", this.RequestData.StarTime);
            content.AddComponentParameter(23, "StarDateChanged",
                EventCallback.Factory.Create<DateTime?>(this, value => this.RequestData.StarTime = value));
            content.AddComponentParameter(24, "EndDate", this.RequestData.EndTime);
            content.AddComponentParameter(25, "EndDateChanged",
                EventCallback.Factory.Create<DateTime?>(this, value => this.RequestData.EndTime = value));
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(26, "\n            ");

        builder.OpenComponent<FilterItemComp>(27);
        builder.AddComponentParameter(28, "Title", "客户");
        builder.AddAttribute(29, "Content", (RenderFragment)(content =>
        {
            content.OpenElement(30, "input");
            content.AddAttribute(31, "class", "b-filter-input");
            content.AddAttribute(32, "placeholder", "请输入客户编号/客户名称/联系人手机号");
            // FormatValue turns the keyword into the string the input shows, and a null keyword
            // shows as empty.
            content.AddAttribute(33, "value", BindConverter.FormatValue(this.RequestData.customerKeyword));
            // The binder fires on change, typically on blur or Enter, not on each keystroke, so
            // typing alone does not touch customerKeyword.
            content.AddAttribute(34, "onchange",
                EventCallback.Factory.CreateBinder(this, value => this.RequestData.customerKeyword = value, this.RequestData.customerKeyword));
            // Tells the renderer that the onchange event updates the input's value attribute, so
            // diffing does not overwrite text the user has just entered.
            content.SetUpdatesAttributeName("value");
            content.AddAttribute(35, ScopeAttribute);
            content.CloseElement();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(36, "\n            ");

        builder.OpenComponent<FilterItemComp>(37);
        builder.AddComponentParameter(38, "Title", "付款状态");
        builder.AddAttribute(39, "Content", (RenderFragment)(content =>
        {
            content.OpenComponent<TagGroupComp<TextValueVModel<int>, int>>(40);
            content.AddComponentParameter(41, "Type", TagType.Filter);
            // The selectable tags come from AllSettleStatus, and the chosen tag's int value is
            // stored in balanceStatus.
            content.AddComponentParameter(42, "Items", BusinessDefData.AllSettleStatus);
            content.AddComponentParameter(43, "SelectValue", this.RequestData.balanceStatus);
            content.AddComponentParameter(44, "SelectValueChanged",
                EventCallback.Factory.Create<int>(this, value => this.RequestData.balanceStatus = value));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildFooter(RenderTreeBuilder builder)
    {
        builder.OpenElement(46, "div");
        builder.AddAttribute(47, "class", "m-action-bar");
        builder.AddAttribute(48, ScopeAttribute);

        builder.OpenElement(49, "button");
        builder.AddAttribute(50, "class", "m-action-bar__btn m-action-bar__btn--cancel");
        // Bound to Reset, which reinitialises the filters rather than dismissing the popup,
        // despite the cancel styling.
        builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.Reset));
        builder.AddAttribute(52, ScopeAttribute);
        builder.AddMarkupContent(53, "重置");
        builder.CloseElement();
        builder.AddMarkupContent(54, "\n            ");

        builder.OpenElement(55, "button");
        builder.AddAttribute(56, "class", "m-action-bar__btn m-action-bar__btn--confirm");
        // Reuses OnEnter, so confirming here behaves exactly like the overlay's own enter action.
        builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.OnEnter));
        builder.AddAttribute(58, ScopeAttribute);
        builder.AddMarkupContent(59, "确定");
        builder.CloseElement();

        builder.CloseElement();
    }
}
