/*
 * Generic single-selection list base: SelectedItem is a two-way bound parameter that OnSelected
 * updates, then reports to the parent, re-renders and passes to OnChangedItem. Matching uses
 * IsEquals when given, or else the item's own Equals. GetItemTemplate builds a ListItemComp for
 * one item.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;
using System.Diagnostics.CodeAnalysis;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.List
{
    public class BaseListComp<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T> : BaseComp
    {
        public static readonly string DefaultListClass = "m-radio-list";
        public static readonly string DefaultListItemClass = "m-radio-list__item";
        public static readonly string DefaultListItemActiveClass = "m-radio-list__item--active";

        [Parameter]
        public Func<T, string> OnGetDisplayText { get; set; }

        [Parameter]
        public Func<T, T, bool> IsEquals { get; set; }

        [Parameter]
        public RenderFragment<T> ItemTemplate { get; set; }
        
        [Parameter]
        public T SelectedItem { get; set; }

        [Parameter]
        public EventCallback<T> SelectedItemChanged { get; set; }
        
        [Parameter]
        public bool EnabledInvertSelection { get; set; }

        [Parameter]
        public Func<T, Task> OnChangedItem { get; set; }

        /// <summary>
        /// Clicking the item that is already selected clears the selection only when
        /// EnabledInvertSelection is set. Without it the value stays the same, yet
        /// SelectedItemChanged and OnChangedItem still fire. Example: A is selected, A is clicked,
        /// invert is on, so the result is default.
        /// </summary>
        protected async Task OnSelected(T t)
        {
            if (ModelEquals(t))
            {
                if (EnabledInvertSelection)
                {
                    SelectedItem = default;
                }
            }
            else
            {
                SelectedItem = t;
            }

            await SelectedItemChanged.InvokeAsync(SelectedItem);

            StateHasChanged();

            OnChangedItem?.Invoke(SelectedItem);
        }

        protected string GetDisplayText(T t)
        {
            // Falls back to ToString when no delegate is set or when the delegate returns null.
            return OnGetDisplayText?.Invoke(t) ?? t.ToString();
        }

        protected bool ModelEquals(T item)
        {
            if (IsEquals == null)
            {
                // Without IsEquals, reference types that do not override Equals match only when
                // they are the same instance.
                return item.Equals(SelectedItem);
            }

            return IsEquals.Invoke(item, SelectedItem);
        }

        protected RenderFragment GetItemTemplate(T item)
        {
            return builder =>
            {
                // The counter restarts at 0 each time the fragment runs, so the component and its
                // parameter always get sequence numbers 0 and 1.
                int seq = 0;
                builder.OpenComponent<ListItemComp<T>>(seq++);
                builder.AddComponentParameter(seq++, nameof(ListItemComp<T>.Item), item);
                builder.CloseComponent();
            };
        }
    }
}
