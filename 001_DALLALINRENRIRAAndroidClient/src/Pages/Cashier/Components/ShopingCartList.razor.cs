using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using JetBrains.Annotations;
using Microsoft.Maui.Animations;
using System.Runtime.CompilerServices;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier.Components
{
    public partial class ShopingCartList: ComponentBase
    {
        private bool singleMaling = false;
        /// <summary>
        /// default! silences the nullable warning; Blazor injects the runtime before
        /// initialization.
        /// </summary>
        [Inject]
        [NotNull]
        protected IJSRuntime JSRuntime { get; set; } = default!;
        [Parameter]
        public OrderObject orderObject { get; set; } = null;

        [Parameter]
        public OrderItem SelectedItem { get; set; } = null;
        [Parameter]
        public EventCallback<OrderItem> OnClick { get; set; }

        /// <summary>
        /// A plain Action, not a Parameter, so a parent must set it through a component reference,
        /// not as an attribute.
        /// </summary>
        public Action OnSetShoppingCartScrollTop { get; set; }
        private string lastHashCode = "";
        private bool shouldRender = true;
        /// <summary>
        /// False unless the caller sets it.
        /// </summary>
        [Parameter]
        public bool IsSecondary { get; set; }
        
      
    }
}
