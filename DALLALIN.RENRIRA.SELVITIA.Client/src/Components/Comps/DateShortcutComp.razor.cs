/*
 * Offers five preset ranges: today, yesterday, the day before, this week and this month. At
 * initialization it builds a key-to-(start, end) table, then preselects the preset whose bounds
 * exactly equal the incoming StartTime and EndTime. Choosing a preset copies its bounds into both
 * times and raises both Changed callbacks. The table is computed once in OnInitializedAsync, so
 * its ranges stay tied to the day the component was created.
 */
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    /// <summary>
    /// 日期快捷键
    /// </summary>
    public partial class DateShortcutComp : BaseComp
    {
        #region 参数

        [Parameter]
        public TagType Type { get; set; } = TagType.Filter;

        [Parameter]
        public DateTime StartTime { get; set; }
        [Parameter]
        public EventCallback<DateTime> StartTimeChanged { get; set; }

        [Parameter]
        public DateTime EndTime { get; set; }
        [Parameter]
        public EventCallback<DateTime> EndTimeChanged { get; set; }

        #endregion


        #region 属性

        /// <summary>
        /// Keys 1–5 must match the Value of each entry in Items, because OnSelected looks up the
        /// range by item.Value.
        /// </summary>
        private Dictionary<int, (DateTime, DateTime)> DataRange { get; set; } = [];

        private readonly List<TextValueVModel<int>> Items =
        [
            new TextValueVModel<int>{ Text="今天",Value=1 },
            new TextValueVModel<int>{ Text="昨天",Value=2 },
            new TextValueVModel<int>{ Text="前天",Value=3 },
            new TextValueVModel<int>{ Text="本周",Value=4 },
            new TextValueVModel<int>{ Text="本月",Value=5 }
        ];

        /// <summary>
        /// Stays 0, matching no item, when the incoming times equal none of the presets.
        /// </summary>
        private int SelectedIndex { get; set; }

        #endregion


        #region 生命周期

        protected override async Task OnInitializedAsync()
        {
            // Must run before InitSelectedIndex, which scans this table.
            InitDataRange();
            InitSelectedIndex();

            await base.OnInitializedAsync();
        }

        #endregion


        #region 方法

        /// <summary>
        /// 初始化时间范围
        /// </summary>
        private void InitDataRange()
        {
            DataRange[1] = GetToday();
            DataRange[2] = GetYesterday();
            DataRange[3] = GetBeforeYesterday();
            DataRange[4] = GetWeek();
            DataRange[5] = GetMonth();
        }

        /// <summary>
        /// 初始化选中的序号
        /// </summary>
        private void InitSelectedIndex()
        {
            foreach (var item in DataRange)
            {
                // DateTime equality compares exact ticks, so the incoming times match only if they
                // carry the same day-start and day-end times produced by these builders, for
                // example values written back by an earlier selection.
                if (StartTime == item.Value.Item1 && EndTime == item.Value.Item2)
                {
                    SelectedIndex = item.Key;

                    break;
                }
            }
        }

        #endregion


        #region 事件

        private async Task OnSelected(TextValueVModel<int> item)
        {
            if (item is null)
            {
                return;
            }

            // A null item is ignored above, so the previous selection and times are kept.
            SelectedIndex = item.Value;

            var data = DataRange[SelectedIndex];

            StartTime = data.Item1;
            EndTime = data.Item2;

            // Start is raised before end, so a parent handling both sees the new start first.
            await StartTimeChanged.InvokeAsync(StartTime);
            await EndTimeChanged.InvokeAsync(EndTime);
        }

        #endregion


        #region 获取时间区间

        /// <summary>
        /// 今日时间范围
        /// </summary>
        private (DateTime, DateTime) GetToday()
        {
            var date = DateTime.Today;

            // Each bound is formatted as a date string, then parsed back with ToDateTime, giving
            // the start and the end of the day.
            var dateMin = DateTimeExtend.ToDateMinString(date).ToDateTime();
            var dateMax = DateTimeExtend.ToDateMaxString(date).ToDateTime();

            return (dateMin, dateMax);
        }

        /// <summary>
        /// 昨日时间范围
        /// </summary>
        private (DateTime, DateTime) GetYesterday()
        {
            var date = DateTime.Today.AddDays(-1);

            var dateMin = DateTimeExtend.ToDateMinString(date).ToDateTime();
            var dateMax = DateTimeExtend.ToDateMaxString(date).ToDateTime();

            return (dateMin, dateMax);
        }

        /// <summary>
        /// 前日时间范围
        /// </summary>
        private (DateTime, DateTime) GetBeforeYesterday()
        {
            var date = DateTime.Today.AddDays(-2);

            var dateMin = DateTimeExtend.ToDateMinString(date).ToDateTime();
            var dateMax = DateTimeExtend.ToDateMaxString(date).ToDateTime();

            return (dateMin, dateMax);
        }

        /// <summary>
        /// 本周日期范围
        /// </summary>
        private (DateTime, DateTime) GetWeek()
        {
            var today = DateTime.Today;
            var startOfWeek = DayOfWeek.Monday;
            // Counts the days back to Monday, for a Monday-to-Sunday week. Monday is 1, so Sunday
            // (0) gives (7 - 1 + 0) % 7 = 6, six days back, and Wednesday (3) gives (6 + 3) % 7 =
            // 2.
            var diff = (7 - (int)startOfWeek + (int)today.DayOfWeek) % 7;
            var dateMin = DateTimeExtend.ToDateMinString(today.AddDays(-diff)).ToDateTime();
            // The end is Sunday, six days after the Monday start, at its day-end time.
            var dateMax = DateTimeExtend.ToDateMaxString(dateMin.AddDays(6)).ToDateTime();

            return (dateMin, dateMax);
        }

        /// <summary>
        /// 本月日期范围
        /// </summary>
        private (DateTime, DateTime) GetMonth()
        {
            var today = DateTime.Today;
            // Built directly at midnight, not through ToDateMinString like the other start bounds.
            var firstDayOfMonth = new DateTime(today.Year, today.Month, 1);
            // The first of next month minus one day is the last day of this month, for example the
            // 29th for February in a leap year.
            var lastDayOfMonth = DateTimeExtend.ToDateMaxString(firstDayOfMonth.AddMonths(1).AddDays(-1)).ToDateTime();

            return (firstDayOfMonth, lastDayOfMonth);
        }

        #endregion
    }
}
