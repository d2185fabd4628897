/*
 * Lays out a popup panel with an optional header, a content area and an optional footer; the
 * header holds the title and a close button. Position supplies a class suffix through
 * MarkAttribute.GetSign. For Top it also adds an inline top offset equal to GetStatusBarHeight.
 * The close button only invokes OnClose, and the component never hides itself.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using DALLALIN.RENRIRA.SELVITIA.Common.Attributes;

using System.Diagnostics.CodeAnalysis;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;

public class PopupLayoutComp : BaseComp
{
    [Parameter]
    public bool ShowHeader { get; set; } = true;

    [Parameter]
    public bool ShowFooter { get; set; } = true;

    [Parameter]
    public Func<Task>? OnClose { get; set; }

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public PositionType Position { get; set; } = PositionType.Bottom;

    [Parameter]
    public RenderFragment? Content { get; set; }

    [Parameter]
    public RenderFragment? Footer { get; set; }

    /// <summary>
    /// With Top and a status bar height of 24 this gives "top:24px;". Other positions add nothing.
    /// </summary>
    private string TopOffset => Position == PositionType.Top ? $"top:{GetStatusBarHeight()}px;" : string.Empty;
    public PopupLayoutComp()
    {
    }

    /// <summary>
    /// A missing OnClose becomes a completed task, so without a handler the button has no effect.
    /// </summary>
    private async Task Close()
    {
        await (OnClose?.Invoke() ?? Task.CompletedTask);
        return;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "popup " + Class + " " + MarkAttribute.GetSign(Position));
        // The offset comes first, so a top declaration in Style overrides it.
        builder.AddAttribute(2, "style", TopOffset + " " + Style);
        builder.AddEventStopPropagationAttribute(3, "onclick", true);
        builder.AddAttribute(4, "b-d1303t836f");
        if (ShowHeader)
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "popup__header");
            builder.AddAttribute(7, "b-d1303t836f");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "popup__title");
            builder.AddAttribute(10, "b-d1303t836f");
            builder.AddContent(11, Title);
            builder.CloseElement();
            builder.AddMarkupContent(12, "\r\n            ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "popup__close-btn");
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            builder.AddAttribute(16, "b-d1303t836f");
            builder.AddMarkupContent(17, "<i class=\"iconfont icon-close\" b-d1303t836f></i>");
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "popup__content");
        builder.AddAttribute(20, "b-d1303t836f");
        builder.AddContent(21, Content);
        builder.CloseElement();
        // Unlike the dialog layout there are no default buttons: the footer appears only when
        // ShowFooter is true and a Footer fragment is supplied.
        if (ShowFooter && Footer != null)
        {
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "popup__footer");
            builder.AddAttribute(24, "b-d1303t836f");
            builder.AddContent(25, Footer);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
