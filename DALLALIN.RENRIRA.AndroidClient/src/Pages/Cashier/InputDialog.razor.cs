/*
 * Single text-input dialog whose result is the entered string, trimmed on submit.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Cashier
{
    public partial class InputDialog : BaseDialog<string>
    {
        string _input;
        [Parameter]
        public string Input { get => this._input; set => this._input = value; }

        protected override bool EnabledShortcutKey => true;

        /// <summary>
        /// 确认：交回输入的内容
        /// </summary>
        public override Task Submit()
        {
            // Closes with the trimmed text as the dialog result. A null input stays null and does
            // not become an empty string.
            return Close(_input?.Trim());
        }
    }
}
