/*
 * Holds the checks the promotion engine uses to decide whether a promotion ticket applies to an
 * order, plus a background refresh of cached product special prices. CheckPromotionEffect applies
 * three filters in turn: member eligibility, then the ticket's date span and daily time window,
 * then an optional monthly or weekly day list. CheckProductBlack excludes a product spec.
 * UpdateProductSpecialPrice shares a static flag and lock so that only one refresh runs at a time.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public partial class PromotionEngine
    {
        /// <summary>
        /// Set while a special-price refresh is in progress; guarded by _lock when it is set and
        /// cleared in finally.
        /// </summary>
        private static bool updateProductSpecialPriceRunning = false;
        private static object _lock = new object();

        #region 会员特价
        private static List<OrderItem> CheckSpecialPriceForPromotionFullAmount(List<OrderItem> items)
        {

            // Returns the same list unchanged.
            return items;
        }
        #endregion
        #region 辅助方法

        private static bool CheckProductBlack(List<PromotionProductBlack> black, string specId)
        {
            // A null blacklist excludes nothing, so the product is allowed; the method returns
            // false only when specId appears in the list.
            if (black == null) return true;

            if (black.Exists(x => x.SpecId == specId)) return false;

            return true;
        }

        /// <summary>
        /// 判断促销方案是否在促销时间时段
        /// </summary>
        private static bool CheckPromotionEffect(OrderObject order, PromotionTicket ticket)
        {
            // Member-only tickets need a member whose level number is in the ticket's
            // comma-separated MemberLevel list.
            if (ticket.OnlyMemberFlag == 1)
            {
                if (null == order.Member)
                {
                    return false;
                }
                else if (null == ticket.MemberLevel)
                {
                    LogUtil.Error($"促销档期<{ticket.ScheduleSn}>方案<{ticket.Sn}>未设置会员等级，无效促销");
                    return false;
                }
                else if (null == order.Member.MemberLevel)
                {
                    LogUtil.Error($"会员<{order.Member.Mobile}-{order.Member.No}>等级为空，会员异常，无效促销<{ticket.Sn}>");
                    return false;
                }
                var memberLevel = order.Member.MemberLevel.No;
                // Matching is exact per split element, so with "1, 2" the second entry is " 2" and
                // level "2" would not match.
                if (!ticket.MemberLevel.Split(',').Contains(memberLevel))
                {
                    return false;
                }
            }
            //当前时间
            DateTime currTime = DateTime.Now;

            #region 优化后判断
            //档期的开始时间大于结束时间时（跨天时段）
            if (ticket.StartTime.CompareTo(ticket.EndTime) > 0)
            {
                // StartTime greater than EndTime marks an overnight window. The check compares the
                // strings as text, so "22:00" vs "06:00" counts as overnight, but "9:00" would
                // sort after "10:00".
                DateTime startDateTime = Convert.ToDateTime(string.Format("{0} 00:00:00", ticket.StartDate));//档期起始日期+00:00:00
                DateTime endDateTime = Convert.ToDateTime(string.Format("{0} {1}", ticket.EndDate, ticket.EndTime));//档期截止日所以时间情况
                // For an overnight window the last night runs past midnight. If EndDate is D and
                // EndTime is 06:00, the limit moves to D+1 06:00 so that night's hours still count
                // as within the schedule.
                endDateTime = endDateTime.AddDays(1);//截止时间加一天，跳出档期时间未截止判断不准问题
                if (currTime.CompareTo(startDateTime) < 0 || currTime.CompareTo(endDateTime) > 0) return false;
            }
            else
            {
                //档期截止时间转换下
                DateTime startDateTime = Convert.ToDateTime(string.Format("{0} 00:00:00", ticket.StartDate));//档期起始日期+00:00:00
                DateTime endDateTime = Convert.ToDateTime(string.Format("{0} 23:59:59", ticket.EndDate)); //档期截止日期期+23:59:59
                if (currTime.CompareTo(startDateTime) < 0 || currTime.CompareTo(endDateTime) > 0) return false;
            }
            if (ticket.StartTime.CompareTo(ticket.EndTime) > 0)
            {
                DateTime startDateTime = Convert.ToDateTime(string.Format("{0} {1}", currTime.ToString("yyyy-MM-dd"), ticket.StartTime));
                DateTime endDateTime = Convert.ToDateTime(string.Format("{0} {1}", currTime.ToString("yyyy-MM-dd"), ticket.EndTime));
                // For an overnight window such as 22:00–06:00, only times after 06:00 and before
                // 22:00 today fail. Both conditions must hold, so 23:00 and 05:00 both pass.
                if (currTime.CompareTo(startDateTime) < 0 && currTime.CompareTo(endDateTime) > 0) return false;
            }
            else
            {
                DateTime startDateTime = Convert.ToDateTime(string.Format("{0} {1}", currTime.ToString("yyyy-MM-dd"), ticket.StartTime));
                DateTime endDateTime = Convert.ToDateTime(string.Format("{0} {1}", currTime.ToString("yyyy-MM-dd"), ticket.EndTime));
                // Same-day window: the time must fall between today's StartTime and EndTime,
                // inclusive.
                if (currTime.CompareTo(startDateTime) < 0 || currTime.CompareTo(endDateTime) > 0) return false;
            }
            #endregion

            // DayType "M" limits the ticket to listed days of the month, and "W" to listed
            // weekdays. Any other value adds no day filter.
            switch (ticket.DayType)
            {
                case "M":
                    {
                        string validMonth = ticket.ValidMonth;
                        if (string.IsNullOrEmpty(validMonth))
                        {
                            LogUtil.Error($"促销档期<{ticket.ScheduleSn}>方案<{ticket.Sn}>未设置每月值，无效促销");
                            return false;
                        }
                        var months = validMonth.Split(',');
                        // ValidMonth entries are compared with the day of the month, so "1,15"
                        // allows the 1st and 15th.
                        if (!months.Contains(DateTime.Now.Day.ToString()))
                        {
                            return false;
                        }
                    }
                    break;
                case "W":
                    {
                        string validWeek = ticket.ValidWeek;
                        if (string.IsNullOrEmpty(validWeek))
                        {
                            LogUtil.Error($"促销档期<{ticket.ScheduleSn}>方案<{ticket.Sn}>未设置每周值，无效促销");
                            return false;
                        }
                        // The "d" format gives the numeric DayOfWeek, with Sunday as 0. Mapping 0
                        // to 7 makes ValidWeek use 1 for Monday through 7 for Sunday.
                        int day = Convert.ToInt32((currTime.DayOfWeek).ToString("d"));
                        if (day == 0) { day = 7; }
                        var weeks = validWeek.Split(',');
                        if (!weeks.Contains(day.ToString()))
                        {
                            return false;
                        }
                    }
                    break;
                default:
                    break;
            }
            return true;
        }
        #endregion

        public static void UpdateProductSpecialPrice()
        {
            // The unlocked check skips the lock when a refresh is already running. The second
            // check inside the lock stops two callers that both passed the first check from
            // starting together.
            if (updateProductSpecialPriceRunning) return;
            lock (_lock)
            {
                if (updateProductSpecialPriceRunning)
                    return;
                updateProductSpecialPriceRunning = true;
            }
            var sw = Stopwatch.StartNew();
            try
            {
                ProductBusiness.UpdateCacheProductSpecialPrice();
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "定时更新商品库特价异常");
            }
            finally
            {
                // Cleared in finally so a failed refresh does not block later calls. The elapsed
                // milliseconds are read for the log before the stopwatch stops.
                updateProductSpecialPriceRunning = false;
                LogUtil.Info(string.Format("定时更新商品特价信息耗时：{0}", sw.ElapsedMilliseconds));
                sw.Stop();
            }
        }
    }
}
