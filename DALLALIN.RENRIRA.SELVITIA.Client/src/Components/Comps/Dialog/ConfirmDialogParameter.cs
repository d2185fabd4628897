/*
 * Picks the dialog component for the chosen dialog type and collects the matching settings for it.
 * GetParameter packs those settings into a dictionary whose keys are the component's parameter
 * names, and returns it with the component type inside a ConfirmDialogShowParameter. Each dialog
 * type passes a different set of properties.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog
{
    public class ConfirmDialogParameter
    {
        public string Title { get; set; } = "";

        public string? Message { get; set; }

        public string? TicketNo { get; set; }

        public ConfirmDialogType Type { get; set; } = ConfirmDialogType.Common;

        public bool ShowHeader { get; set; } = true;

        public bool ShowCancelBtn { get; set; } = true;

        /// <summary>
        /// Any Type other than Warn or TicketSuccess, Common included, falls through to
        /// CommonConfirmDialog. The keys use nameof, so renaming a component property keeps the
        /// dictionary keys in step with it.
        /// </summary>
        public ConfirmDialogShowParameter GetParameter()
        {
            if (Type == ConfirmDialogType.Warn)
            {
                // Only Title and Message are passed here. ShowHeader, ShowCancelBtn and TicketNo
                // have no effect for this type.
                return new ConfirmDialogShowParameter(typeof(WarnConfirmDialog),
                    new Dictionary<string, object?>
                    {
                        { nameof(WarnConfirmDialog.Title), Title },
                        { nameof(WarnConfirmDialog.Message), Message }
                    });
            }
            else if(Type == ConfirmDialogType.TicketSuccess)
            {
                // Title is not passed for this type, so only TicketNo and Message reach the
                // dialog.
                return new ConfirmDialogShowParameter(typeof(TicketSuccessDialog),
                    new Dictionary<string, object?>
                    {
                        { nameof(TicketSuccessDialog.TicketNo), TicketNo },
                        { nameof(TicketSuccessDialog.Message), Message }
                    });
            }
            else
            {
                return new ConfirmDialogShowParameter(typeof(CommonConfirmDialog),
                    new Dictionary<string, object?>
                    {
                        { nameof(CommonConfirmDialog.Title), Title },
                        { nameof(CommonConfirmDialog.Message), Message },
                        { nameof(CommonConfirmDialog.ShowHeader), ShowHeader },
                        { nameof(CommonConfirmDialog.ShowCancelBtn), ShowCancelBtn },
                    });
            }
        }
    }


    /// <summary>
    /// Common is the first member, which makes it the default value, and it is also the default of
    /// ConfirmDialogParameter.Type.
    /// </summary>
    public enum ConfirmDialogType
    {
        Common,
        Warn,
        TicketSuccess
    }
}
