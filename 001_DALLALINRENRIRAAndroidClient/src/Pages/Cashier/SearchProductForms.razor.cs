using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Common;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using System.Runtime.CompilerServices;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class SearchProductForm : BaseDialog<DialogResult> ,IDisposable
    {
        [Parameter]public EventCallback<ProductExt?>OnAcceptClick { get;set; }
        /// <summary>
        /// The default empty list means an omitted parameter can be enumerated without a null
        /// check. An explicit null from the parent still replaces it.
        /// </summary>
        [Parameter] public List<ProductExt> ProductList { get; set; } = new List<ProductExt>();
        protected override bool EnabledShortcutKey => true;
        Virtualize<ProductExt> virtualizeComponent;

        string keyword;
       
        ProductExt? currentItem;

        DateTime lastInput;
        bool _scaningFlag = false;

        string _lastInputValue = "";

        /// <summary>
        /// null! only silences the nullable warning. The injector sets this before the component's
        /// lifecycle methods run.
        /// </summary>
        [Inject] BusinessDataService businessDataService { get; set; } = null!;

        public void Dispose()
        {
        }
    }
}
