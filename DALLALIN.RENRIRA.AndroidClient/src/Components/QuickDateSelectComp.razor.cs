/*
 * Shortcut buttons that turn a range code into an inclusive pair of start and end dates based on
 * today. The pair is reported through SelectedChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System.Text.Json;

namespace DALLALIN.RENRIRA.AndroidClient.Components;

public partial class QuickDateSelectComp : BaseComponent
{
    [Parameter] public EventCallback<(DateTime, DateTime)> SelectedChanged { get; set; }

    /// <summary>
    /// 快捷日期：0 今天，1 昨天，7 近七天，30 本月，-30 上月
    /// </summary>
    private static readonly (string, int)[] Ranges = [("今天", 0), ("昨天", 1), ("近七天", 7), ("本月", 30), ("上月", -30)];

    private Task Select(int days)
    {
        var today = DateTime.Today;
        // First day of the current month, the base for both month ranges.
        var month = new DateTime(today.Year, today.Month, 1);
        var range = days switch
        {
            1 => (today.AddDays(-1), today.AddDays(-1)),
            7 => (today.AddDays(-6), today),
            30 => (month, today),
            -30 => (month.AddMonths(-1), month.AddDays(-1)),
            _ => (today, today),
        };
        return SelectedChanged.InvokeAsync(range);
    }
}
