/*
 * Renders a single-select list of T in one of two ways: with no ItemTemplate it renders the
 * fragment from GetItemTemplate for each item under the m-radio-list wrapper, otherwise it renders
 * ItemTemplate for each item. In both cases the items sit inside a chain of cascading values: the
 * selected item, the display-text, equality and selection callbacks, and the item classes. The
 * item components read these as cascading parameters, so their rendering and clicks go through the
 * base list's members. Items are rendered either through Virtualize<T>, which builds only the rows
 * in view plus OverscanCount, or in a plain loop.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using DALLALIN.RENRIRA.SELVITIA.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List
{
    /// <summary>
    /// 列表组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ListComp<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T>:
        BaseListComp<T>
    {
        /// <summary>
        /// 虚拟化的渲染计算偏移，常数。
        /// </summary>
        [Parameter] public int OverscanCount { get; set; } = 3;

        /// <summary>
        /// 是否启用虚拟化渲染
        /// </summary>
        [Parameter] public bool EnabledVirtualize { get; set; } = true;

        /// <summary>
        /// 列表Item对应的class
        /// </summary>
        [Parameter] public string ItemClass { get; set; }

        /// <summary>
        /// 列表ItemActive 对应的Css类名
        /// </summary>
        [Parameter] public string ItemActiveClass { get; set; }

        /// <summary>
        /// 列表数据
        /// </summary>
        [Parameter] public List<T> Data { get; set; }

        /// <summary>
        /// 列表初始化
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            return base.OnInitializedAsync();
        }

        /// <summary>
        /// 渲染列表
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The two branches differ in wrapper class and in which class pair is cascaded. The
            // default branch combines DefaultListItemClass with ItemClass and always cascades
            // DefaultListItemActiveClass, while the template branch cascades ItemClass and
            // ItemActiveClass as given.
            if (ItemTemplate == null)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "m-radio-list " + Class);
                // When IsNullOrEmpty reports true for Data, only the empty wrapper div is emitted.
                if (!Data.IsNullOrEmpty())
                {
                    // With DefaultListItemClass "x" and ItemClass "y" this gives "x y"; a null
                    // ItemClass gives "x ", since string concatenation treats null as empty.
                    var itemClass = DefaultListItemClass + " " + ItemClass;
                    if (EnabledVirtualize)
                    {
                        // Sequence blocks 10, 20, 40 and 50 are spaced so that the +1 to +3
                        // offsets used inside AddCascadingValue never collide with another
                        // branch's frames.
                        AddCascadingValues(builder, 10, itemClass, DefaultListItemActiveClass,
                            content => AddVirtualize(content, 0, item => itemContent => itemContent.AddContent(0, GetItemTemplate(item))));
                    }
                    else
                    {
                        AddCascadingValues(builder, 20, itemClass, DefaultListItemActiveClass, content =>
                        {
                            // One cascade chain wraps the whole loop, so every item here shares
                            // the same six cascaded values.
                            foreach (T d in Data)
                            {
                                content.AddContent(0, GetItemTemplate(d));
                            }
                        });
                    }
                }
                builder.CloseElement();
                return;
            }

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", Class);
            if (!Data.IsNullOrEmpty())
            {
                if (EnabledVirtualize)
                {
                    AddCascadingValues(builder, 40, ItemClass, ItemActiveClass,
                        content => AddVirtualize(content, 0, item => itemContent => itemContent.AddContent(0, ItemTemplate(item))));
                }
                else
                {
                    // Here each item gets its own chain of six CascadingValue components around
                    // its template; reusing sequence 50 is allowed because the frames come from a
                    // loop.
                    foreach (T item in Data)
                    {
                        AddCascadingValues(builder, 50, ItemClass, ItemActiveClass, content => content.AddContent(0, ItemTemplate(item)));
                    }
                }
            }
            builder.CloseElement();
        }

        /// <summary>
        /// 级联传递选择项、显示文本、比较、选择回调及Item样式
        /// </summary>
        private void AddCascadingValues(RenderTreeBuilder builder, int sequence, string itemClass, string itemActiveClass, RenderFragment content)
        {
            // Receivers match unnamed values by type (T and the three Func signatures) and match
            // the two strings by name, because two string cascades cannot be told apart by type.
            // Wrapping each method in new Func<...> makes TValue that exact delegate type, so it
            // matches the parameters declared on ListItemComp and ListItemTemplate.
            AddCascadingValue(builder, sequence, SelectedItem, b1 =>
                AddCascadingValue(b1, 0, new Func<T, string>(GetDisplayText), b2 =>
                    AddCascadingValue(b2, 0, new Func<T, bool>(ModelEquals), b3 =>
                        AddCascadingValue(b3, 0, new Func<T, Task>(OnSelected), b4 =>
                            AddCascadingValue(b4, 0, itemClass, b5 =>
                                AddCascadingValue(b5, 0, itemActiveClass, content, nameof(ItemActiveClass)),
                                nameof(ItemClass))))));
        }

        /// <summary>
        /// Reserves a block of four sequence numbers (sequence to sequence+3), and the name slot is
        /// skipped when name is null, leaving the cascade matched by type only. Child fragments
        /// start again at 0 because each fragment has its own sequence space.
        /// </summary>
        private static void AddCascadingValue<TValue>(RenderTreeBuilder builder, int sequence, TValue value, RenderFragment childContent, string name = null)
        {
            builder.OpenComponent<CascadingValue<TValue>>(sequence);
            if (name != null)
                builder.AddComponentParameter(sequence + 1, nameof(CascadingValue<TValue>.Name), name);
            builder.AddComponentParameter(sequence + 2, nameof(CascadingValue<TValue>.Value), value);
            builder.AddComponentParameter(sequence + 3, nameof(CascadingValue<TValue>.ChildContent), childContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Virtualize&lt;T&gt; gets Data as Items and calls childContent only for the visible rows
        /// plus OverscanCount rows on each side.
        /// </summary>
        private void AddVirtualize(RenderTreeBuilder builder, int sequence, RenderFragment<T> childContent)
        {
            builder.OpenComponent<Virtualize<T>>(sequence);
            builder.AddComponentParameter(sequence + 1, nameof(Virtualize<T>.Items), Data);
            builder.AddComponentParameter(sequence + 2, nameof(Virtualize<T>.OverscanCount), OverscanCount);
            builder.AddComponentParameter(sequence + 3, nameof(Virtualize<T>.ChildContent), childContent);
            builder.CloseComponent();
        }
    }
}
