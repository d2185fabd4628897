/*
 * Shows a full-page overlay listing every member tag under its group, for selecting several tags
 * at once. On init the groups are loaded through the base Invoke wrapper, and its outcome is
 * stored in IsLoadSuccess. Each click on a tag toggles it directly in the caller's Tags list,
 * matched by id. The caller therefore sees the selection through its own list. Confirm closes with
 * true, and the back button closes with no result. Because the list is edited in place, toggles
 * remain even when the page is left through the back button.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Layout;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Member
{
    public class SelectMemberTagOverlayPage : BaseOverlayComp
    {
        private const string CssScope = "b-kj6bzatwkf";

        [Inject]
        private BaseDataService BaseDataService { get; set; }

        [Parameter]
        public string Title { get; set; }

        /// <summary>
        /// Must not be null: SelectOrNot and the render loop both call methods on it, and it is
        /// mutated in place rather than replaced.
        /// </summary>
        [Parameter]
        public List<MemberTagVModel> Tags { get; set; }

        /// <summary>
        /// Starts empty, so any render before the load completes just draws no groups.
        /// </summary>
        private List<MemberTagGroupFullVModel> TagGroups { get; set; } = new();

        protected override async Task OnInitializedAsync()
        {
            // The load runs inside the base Invoke, which returns the success flag; the assignment
            // to TagGroups happens only if the service call returns.
            IsLoadSuccess = await Invoke(async () =>
            {
                TagGroups = await BaseDataService.MemberTags();
            }, null, confirmType: DialogType.CommonConfirm);

            await base.OnInitializedAsync();
        }

        private async Task SelectOrNot(MemberTagVModel? tag)
        {
            if (tag == null)
            {
                return;
            }

            // The match is made by id and not by reference, because the tags drawn from TagGroups
            // are separate objects from those the caller put in Tags.
            MemberTagVModel? item = Tags.FirstOrDefault(o => o.id == tag.id);
            // For example, if Tags already holds id 5, clicking tag 5 removes that stored
            // instance; clicking tag 7 adds the clicked object.
            if (item == null)
            {
                Tags.Add(tag);
            }
            else
            {
                Tags.Remove(item);
            }

            // Re-renders so that the active classes computed in the loop reflect the new list.
            StateHasChanged();
        }

        protected override async Task OnEnter()
        {
            // Passes true as the close result to signal confirmation; the selection itself is
            // already in Tags.
            await Close(true);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<OverlayPageLayoutComp>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(2, "div");
                content.AddAttribute(3, "class", "b-select-page");
                content.AddAttribute(4, CssScope);

                content.OpenElement(5, "div");
                content.AddAttribute(6, "class", "b-select-page__header");
                content.AddAttribute(7, CssScope);
                content.OpenComponent<NavBarComp>(8);
                content.AddComponentParameter(9, "Title", Title);
                content.AddComponentParameter(10, "OnGoBack", (Func<Task>)(async () => await Close()));
                content.CloseComponent();
                content.CloseElement();
                content.AddMarkupContent(11, "\n        ");

                content.OpenElement(12, "div");
                content.AddAttribute(13, "class", "b-select-page__content");
                content.AddAttribute(14, CssScope);
                content.OpenElement(15, "div");
                content.AddAttribute(16, "class", "member-tags");
                content.AddAttribute(17, CssScope);
                // The sequence numbers inside this loop repeat on each iteration, which the
                // renderer accepts for loops.
                foreach (MemberTagGroupFullVModel group in TagGroups)
                {
                    content.OpenElement(18, "div");
                    content.AddAttribute(19, "class", "member-tags__group");
                    content.AddAttribute(20, CssScope);
                    content.OpenElement(21, "div");
                    content.AddAttribute(22, "class", "member-tags__group-title");
                    content.AddAttribute(23, CssScope);
                    content.AddContent(24, group.Group.name);
                    content.CloseElement();
                    content.AddMarkupContent(25, "\n                        ");
                    content.OpenElement(26, "div");
                    content.AddAttribute(27, "class", "member-tags__group-content");
                    content.AddAttribute(28, CssScope);
                    content.OpenElement(29, "div");
                    content.AddAttribute(30, "class", "member-tags__list");
                    content.AddAttribute(31, CssScope);
                    foreach (MemberTagVModel tag in group.Tags)
                    {
                        // A tag is drawn as active when any entry in Tags has the same id.
                        string activeClass = Tags.Exists(o => o.id == tag.id) ? "member-tags__item--active" : string.Empty;
                        content.OpenElement(32, "div");
                        // Each iteration of foreach gets its own tag variable, so each click
                        // handler toggles the tag it was drawn for.
                        content.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectOrNot(tag)));
                        content.AddAttribute(34, "class", "member-tags__item " + activeClass);
                        content.AddAttribute(35, CssScope);
                        content.AddContent(36, tag.name);
                        content.CloseElement();
                    }
                    // These three closes end the tag list, the group content and the group
                    // wrapper, in that order.
                    content.CloseElement();
                    content.CloseElement();
                    content.CloseElement();
                }
                // These close the member-tags container and then the content section.
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(37, "\n        ");

                content.OpenElement(38, "div");
                content.AddAttribute(39, "class", "b-select-page__footer");
                content.AddAttribute(40, CssScope);
                content.OpenElement(41, "div");
                content.AddAttribute(42, "class", "m-action-bar");
                content.AddAttribute(43, CssScope);
                content.OpenElement(44, "button");
                content.AddAttribute(45, "class", "m-action-bar__btn m-action-bar__btn--confirm");
                // The footer confirm button runs the same OnEnter as the shortcut path.
                content.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEnter));
                content.AddAttribute(47, CssScope);
                content.AddMarkupContent(48, "确定");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();

                content.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
