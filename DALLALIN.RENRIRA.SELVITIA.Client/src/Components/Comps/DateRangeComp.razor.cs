/*
 * Two-way bindable start and end date pair: each change handler stores the picked value on the
 * component first, then raises the matching Changed callback, so a parent bound to StarDate or
 * EndDate receives the same value the component now holds.
 */
using Microsoft.AspNetCore.Components;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    /// <summary>
    /// 日期范围组件
    /// </summary>
    public partial class DateRangeComp : BaseComp
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        [Parameter]
        public DateTime? StarDate { get; set; }
        /// <summary>
        /// Pairs with StarDate for two-way binding and is raised only from OnStarDateChanged.
        /// </summary>
        [Parameter]
        public EventCallback<DateTime?> StarDateChanged { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        [Parameter]
        public DateTime? EndDate { get; set; }
        [Parameter]
        public EventCallback<DateTime?> EndDateChanged { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [Parameter]
        public DateRangeType Type { get; set; }


        private async Task OnStarDateChanged(DateTime? dt)
        {
            // Assigned before the callback, so the local value is updated even when no parent
            // handler is attached.
            StarDate = dt;

            await StarDateChanged.InvokeAsync(StarDate);
        }

        private async Task OnEndDateChanged(DateTime? dt)
        {
            // Same order as the start handler: keep the value locally, then notify.
            EndDate = dt;

            await EndDateChanged.InvokeAsync(EndDate);
        }
    }
}
