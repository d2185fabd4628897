/*
 * A navigation bar whose back action goes to BackUrl when that is set, and otherwise calls
 * OnGoBack.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    public partial class NavBarComp : BaseComp
    {
        [Parameter]
        public string BackUrl { get; set; }

        [Parameter]
        public Func<Task> OnGoBack { get; set; }

        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public RenderFragment NavBarRight { get; set; }

        /// <summary>
        /// BackUrl wins when both are given; when neither is given, GoBack does nothing.
        /// </summary>
        public async Task GoBack()
        {
            if (BackUrl.IsNullOrEmpty() == false)
            {
                await NavigateTo(NavigationManager.GetBackUrl(BackUrl));
            }
            else if (OnGoBack != null)
            {
                await OnGoBack();
            }
        }

        /// <summary>
        /// Mirrors the conditions in GoBack, so it returns true exactly when GoBack would act.
        /// </summary>
        private bool IsCanBack()
        {
            return BackUrl.IsNullOrEmpty() == false || OnGoBack != null;
        }
    }
}
