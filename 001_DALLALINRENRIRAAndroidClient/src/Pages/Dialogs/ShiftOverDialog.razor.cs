using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System.Net.Http.Json;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.Dialogs;

public class ShiftOverDialog : BaseDialog<DialogResult>
{
    /// <summary>
    /// isLoading and isShifting are kept separate so loading and the handover can be tracked
    /// independently.
    /// </summary>
    private bool isLoading;
    private string? memo;
    /// <summary>
    /// Decimal keeps cash amounts exact to the cent without binary rounding.
    /// </summary>
    private decimal amount;
    private bool isShifting;
    private bool input_amount_for_shift_blind;
}
