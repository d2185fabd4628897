/*
 * Carries paging, sorting, keyword and date-range input for list requests, plus page result types
 * that add a typed list, and optionally extra data, to PageData. The constructor calls Init for
 * defaults; nullable StarTime and EndTime wrap startTime and endTime, and store Consts.NullDate
 * when given null.
 */
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api
{
    public class BasePageRequest
    {
        public string sortType { get; set; } = string.Empty;

        public string sortName { get; set; } = string.Empty;

        public BasePageRequest()
        {
            Init();
        }

        /// <summary>
        /// Sets page 1 of 15 rows, an empty keyword, startTime at midnight 30 days back and endTime
        /// at 23:59:59 today (tomorrow's midnight minus one second). Overrides run inside the base
        /// constructor, before any derived constructor body.
        /// </summary>
        public virtual void Init()
        {
            pageNumber = 1;
            pageSize = 15;
            startTime = DateTime.Now.AddDays(-30).Date;
            endTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            keyword = string.Empty;
        }

        public DateTime startTime { get; set; }

        public DateTime? StarTime
        {
            get 
            {
                return startTime;
            }
            set 
            {
                if (value.HasValue)
                    startTime = value.Value;
                else
                    startTime = Consts.NullDate;
            }
        }

        public DateTime endTime { get; set; }

        public DateTime? EndTime
        {
            get 
            {
                return endTime;
            }
            set 
            {
                if (value.HasValue)
                    endTime = value.Value;
                else
                    endTime = Consts.NullDate;
            }
        }

        public string keyword { get; set; }

        public int pageSize { get; set; }

        public int pageNumber { get; set; }
    }

    public class PageData<T>: PageData
    {
        public List<T> list { get; set; } = new List<T>();
    }

    public class PageDataWithOtherData<T, Data> : PageData
    {

        public List<T> list { get; set; }

        public Data otherData { get; set; }
    }
}
