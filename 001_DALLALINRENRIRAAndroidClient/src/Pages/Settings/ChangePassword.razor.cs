using BootstrapBlazor.Components;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidCommon;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Settings
{
    public class ChangePassword : BaseDialog<DialogResult>
    {
        [Inject]
        private BusinessDataService businessDataService { get; set; }

        /// <summary>
        /// These component references start null until they are set.
        /// </summary>
        BootstrapBlazor.Components.BootstrapPassword _oldPassword;
        BootstrapBlazor.Components.BootstrapPassword _newPassword;
        BootstrapBlazor.Components.BootstrapPassword _newPassword1;

        /// <summary>
        /// All three attribute maps are nullable and start null.
        /// </summary>
        Dictionary<string, object>? hideAttributes;
        Dictionary<string, object>? showAttributes;
        Dictionary<String, object>? attributes;

        /// <summary>
        /// The three password inputs start as empty strings, not null.
        /// </summary>
        private string oldPassword { get; set; } = "";
        private string newPassword { get; set; } = "";
        private string newPassword1 { get; set; } = "";

    }
}
