/*
 * Maps a simple dialog description to the component type to show and its parameter dictionary.
 * Parameter keys come from nameof, so they match the dialog components' parameter property names.
 * ConfirmDialogShowParameter carries that pair to whatever opens the dialog.
 */
using System.Diagnostics.CodeAnalysis;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;

public class DialogParameter
{
    public bool ShowHeader { get; set; } = true;
    public bool ShowCancelBtn { get; set; } = true;
    public string Title { get; set; } = "";

    public string Message { get; set; }

    public string TicketNo { get; set; }

    public DialogType Type { get; set; }

    /// <summary>
    /// Warn, TicketSuccess and OperationSuccess get dedicated dialogs. Any other Type, including
    /// the default value, falls through to CommonConfirmDialog.
    /// </summary>
    public ConfirmDialogShowParameter GetParameter()
    {
        // The warning dialog receives only Title and Message; ShowHeader and ShowCancelBtn are not
        // passed.
        if (Type == DialogType.Warn)
        {
            return new ConfirmDialogShowParameter(typeof(WarnConfirmDialog),
                new Dictionary<string, object>
                {
                    { nameof(Title), Title },
                    { nameof(Message), Message }
                });
        }

        if (Type == DialogType.TicketSuccess)
        {
            return new ConfirmDialogShowParameter(typeof(TicketSuccessDialog),
                new Dictionary<string, object>
                {
                    { nameof(TicketNo), TicketNo },
                    { nameof(Message), Message }
                });
        }

        // Only Message is passed, which replaces the dialog's built-in "提交成功" text.
        if (Type == DialogType.OperationSuccess)
        {
            return new ConfirmDialogShowParameter(typeof(OperationSuccessDialog),
                new Dictionary<string, object>
                {
                    { nameof(Message), Message }
                });
        }


        return new ConfirmDialogShowParameter(typeof(CommonConfirmDialog),
            new Dictionary<string, object>
            {
                { nameof(Title), Title },
                { nameof(Message), Message },
                { nameof(ShowHeader), ShowHeader },
                { nameof(ShowCancelBtn), ShowCancelBtn }
            });
    }
}

/// <summary>
/// The DynamicallyAccessedMembers annotation keeps the dialog type's members from being trimmed,
/// since the type is only known at run time.
/// </summary>
public class ConfirmDialogShowParameter(
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
    Type type,
    Dictionary<string, object> parameter)
{
    [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
    public Type DialogType { get; private set; } = type;

    public Dictionary<string, object> Parameter { get; private set; } = parameter;
}
