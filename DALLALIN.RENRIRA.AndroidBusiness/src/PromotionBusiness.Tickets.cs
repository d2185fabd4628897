/*
 * Decides whether a promotion ticket applies to the current order by member level, date range,
 * daily time window and monthly or weekly cycle, and tests whether a spec is on a promotion's
 * blacklist. It also fetches a member's summarised sale quantity from the promotion API through a
 * short-lived in-memory cache. It groups the promotion lists held in BusinessDataCache.Cache by
 * ticket into PromotionEntity objects and stores them back there. CachePromotionTicket only reads
 * those lists, so it has to run after they have been loaded. The quantity cache is a static list
 * shared by every caller.
 */
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
	/// <summary>
	/// 促销Business
	/// </summary>
	public partial class PromotionBusiness
	{
		#region 促销已汇总数量缓存
		/// <summary>
		/// Each entry holds the memberId_promotionId_specId key, the time it was stored and the API
		/// response. An entry is dropped only when a later lookup finds it stale.
		/// </summary>
		private static List<Tuple<string, DateTime, QueryPromotionSaleQuantityResponse>> _cacheQuantity = new List<Tuple<string, DateTime, QueryPromotionSaleQuantityResponse>>();
		#endregion

		#region 整单促销-满销售金额特价促销
		/// <summary>
		/// 检查是否满金额特价
		/// </summary>
		/// <param name="items">销售明细数量</param>
		/// <returns></returns>
		private static List<OrderItem> CheckSpecialPriceForPromotionFullAmount(List<OrderItem> items)
		{
			return items;
		}
		#endregion

		#region 商品黑名单
		/// <summary>
		/// 检查黑名单
		/// </summary>
		/// <param name="black"></param>
		/// <param name="specId"></param>
		/// <returns></returns>
		private static bool CheckProductBlack(List<PromotionProductBlack> black, string specId)
		{
			// A null blacklist counts as "not blacklisted", so the spec passes.
			if (black == null)
			{
				return true;
			}

			// Returns true when the spec is absent, so true means the product may take part in the
			// promotion.
			return !black.Exists(x => x.SpecId == specId);
		}
		#endregion

		#region 检查基础促销生效：会员等级、日期、时间、周期
		/// <summary>
		/// 检查促销生效
		/// </summary>
		/// <param name="order"></param>
		/// <param name="ticket"></param>
		/// <returns></returns>
		private static bool CheckPromotionEffect(OrderObject order, PromotionTicket ticket)
		{
			//会员（并未校验会员信息是否正确）
			if (ticket.OnlyMemberFlag == 1)
			{
				// Member-only promotions need a member on the order, and that member's level must
				// appear in the ticket's level list.
				if (order.Member == null)
					return false;

				if (ticket.MemberLevel == null)
				{
					LogUtil.Error($"促销档期<{ticket.ScheduleSn}>方案<{ticket.Sn}>未设置会员等级，无效促销");
					return false;
				}

				if (order.Member.MemberLevel == null)
				{
					LogUtil.Error($"会员<{order.Member.Mobile}-{order.Member.No}>等级为空，会员异常，无效促销<{ticket.Sn}>");
					return false;
				}

				//会员等级
				var memberLevelNo = order.Member.MemberLevel.No;
				// Levels are compared as exact strings after a split on commas, so "1,3" matches
				// level "3" but not " 3".
				var memberLevelNoList = ticket.MemberLevel.Split(',');
				if (!memberLevelNoList.Contains(memberLevelNo))
				{
					return false;
				}
			}

			// Read once so the date and time checks compare against the same instant.
			var now = DateTime.Now;

			//日期
			//日期可以跨月跨年：预约时间【含跨晚一天的情况】！！！
			if (ticket.StartTime.CompareTo(ticket.EndTime) > 0)
			{
				//处在开始实际当天 且 时间大于开始时间 或 处在第二天 且 时间小于结束时间
				var startDt = Convert.ToDateTime($"{ticket.StartDate} 00:00:00");
				// When the window crosses midnight, the end is pushed one day past EndDate at
				// EndTime. This keeps the last overnight session after the final date inside the
				// range.
				var endDt = Convert.ToDateTime($"{ticket.EndDate} {ticket.EndTime}");
				//增加天数包含
				var endDt_2 = endDt.AddDays(1);

				//日期大于00:00小于23:59:59
				if (now.CompareTo(startDt) < 0 || now.CompareTo(endDt_2) > 0)
				{
					return false;
				}
			}
			else
			{
				//不跨月跨年
				var startDt = Convert.ToDateTime($"{ticket.StartDate} 00:00:00");
				// For a same-day window, the whole of every day from StartDate through EndDate is
				// allowed, and the time check below narrows it.
				var endDt = Convert.ToDateTime($"{ticket.EndDate} 23:59:59");

				if (now.CompareTo(startDt) < 0 || now.CompareTo(endDt) > 0)
				{
					return false;
				}
			}

			//时间
			if (ticket.StartTime.CompareTo(ticket.EndTime) > 0)
			{
				//处在开始当天且时间大于开始时间 或 处在明天且时间小于结束时间
				var startDt = Convert.ToDateTime($"{now.ToString("yyyy-MM-dd")} {ticket.StartTime}");
				// Example with StartTime 22:00 and EndTime 02:00: at 23:00 the window is today
				// 22:00 to tomorrow 02:00, so it passes. At 01:00 today's 22:00 is still ahead, so
				// both ends shift back a day to give yesterday 22:00 to today 02:00, which passes.
				// At 03:00 the shifted window has ended, so it fails.
				var endDt = Convert.ToDateTime($"{now.AddDays(1).ToString("yyyy-MM-dd")} {ticket.EndTime}");
				if (now.CompareTo(startDt) < 0)
				{
					startDt = startDt.AddDays(-1);
					endDt = endDt.AddDays(-1);
				}

				if (now.CompareTo(startDt) < 0 || now.CompareTo(endDt) > 0)
				{
					return false;
				}
			}
			else
			{
				// Start and end fall on the same calendar day, and both bounds are inclusive.
				var startDt = Convert.ToDateTime($"{now.ToString("yyyy-MM-dd")} {ticket.StartTime}");
				var endDt = Convert.ToDateTime($"{now.ToString("yyyy-MM-dd")} {ticket.EndTime}");

				if (now.CompareTo(startDt) < 0 || now.CompareTo(endDt) > 0)
				{
					return false;
				}
			}


			//周期
			var dayType = ticket.DayType;
			// "M" limits the promotion to listed days of the month and "W" to listed weekdays. Any
			// other DayType adds no cycle limit.
			switch (dayType)
			{
				case "M":
					var validMonth = ticket.ValidMonth;
					if (string.IsNullOrEmpty(validMonth))
					{
						LogUtil.Error($"促销档期<{ticket.ScheduleSn}>方案<{ticket.Sn}>未设置每月值，无效促销");
						return false;
					}
					var validMonthList = validMonth.Split(',');
					// The day of the month is matched as a string against the comma list, for
					// example "5" in "1,5,15".
					var nowDay = DateTime.Now.Day;
					if (!validMonthList.Contains(nowDay.ToString()))
					{
						return false;
					}
					break;
				case "W":
					var validWeek = ticket.ValidWeek;
					if (string.IsNullOrEmpty(validWeek))
					{
						LogUtil.Error($"促销档期<{ticket.ScheduleSn}>方案<{ticket.Sn}>未设置每周值，无效促销");
						return false;
					}
					//C#中的星期 - 周天是0 转周天为7 符合前端传值规则
					int wDay = Convert.ToInt32(now.DayOfWeek.ToString("d"));
					// The "d" format gives 0–6 with Sunday as 0. Mapping 0 to 7 gives Monday=1 …
					// Sunday=7.
					if (wDay == 0)
						wDay = 7;
					var validWeekList = validWeek.Split(',');
					if (!validWeekList.Contains(wDay.ToString()))
					{
						return false;
					}
					break;
			}
			return true;
		}
		#endregion

		#region 查询促销单汇总情况

		/// <summary>
		/// 促销单-单据-每日限购数量
		/// </summary>
		/// <param name="memberId"></param>
		/// <param name="promotionId"></param>
		/// <param name="specId"></param>
		/// <returns></returns>
		public async static Task<QueryPromotionSaleQuantityResponse> QueryPromotionSaleQuantity(string memberId, string promotionId, string specId)
		{
			var key = $"{memberId}_{promotionId}_{specId}";

			var cache = _cacheQuantity.Find(t => t.Item1 == key);
			if (cache != null)
			{
				// A cached response is reused for at most three seconds after it was stored.
				if ((DateTime.Now - cache.Item2).TotalSeconds <= 3)
				{
					return cache.Item3;
				}

				// A stale entry is removed before the API call, so a failed call leaves no entry
				// for this key.
				_cacheQuantity.Remove(cache);
			}

			QueryPromotionSaleQuantityResponse result = null;
			var msg = $"查询促销汇总数量";
			try
			{
				result = await new PromotionApi().QueryPromotionSaleQuantity(memberId, promotionId, specId);
			}
			catch (Exception ex)
			{
				// Failures are logged and swallowed, and the caller receives null.
				LogUtil.Error(ex, $"{msg}发生异常");
			}

			// Null results are not cached, so the next call tries the API again.
			if (result != null)
			{
				_cacheQuantity.Add(new Tuple<string, DateTime, QueryPromotionSaleQuantityResponse>(key, DateTime.Now, result));
			}

			return result;
		}
		#endregion

		#region 促销汇总缓存
		/// <summary>
		/// 缓存促销信息
		/// </summary>
		public static void CachePromotionTicket()
		{
			// The list is rebuilt from scratch on each call.
			List<PromotionEntity> promotionEntitys = new List<PromotionEntity>();
			try
			{
				var promotionTickets = BusinessDataCache.Cache.PromotionTickets;
				if (promotionTickets != null && promotionTickets.Count > 0)
				{
					var promotionBrands = BusinessDataCache.Cache.PromotionBrands;
					var promotionCategorys = BusinessDataCache.Cache.PromotionCategorys;
					var promotionGiftProducts = BusinessDataCache.Cache.PromotionGiftProducts;
					var promotionMixRules = BusinessDataCache.Cache.PromotionMixRules;
					var promotionProducts = BusinessDataCache.Cache.PromotionProducts;
					var promotionProductBlacks = BusinessDataCache.Cache.PromotionProductBlacks;

					foreach (var pt in promotionTickets)
					{
						PromotionEntity pe = new PromotionEntity();
						pe.Ticket = pt;
						// Child rows are matched to the ticket by PromotionId. When a source list
						// is null or empty, the matching property on the entity is left unset
						// rather than given an empty list.
						var promotionId = pt.Id;

						if (promotionBrands != null && promotionBrands.Count > 0)
						{
							var brands = promotionBrands.FindAll(x => x.PromotionId == promotionId);
							pe.Brands = brands;
						}

						if (promotionCategorys != null && promotionCategorys.Count > 0)
						{
							var categorys = promotionCategorys.FindAll(x => x.PromotionId == promotionId);
							pe.Categorys = categorys;
						}

						if (promotionGiftProducts != null && promotionGiftProducts.Count > 0)
						{
							var giftProducts = promotionGiftProducts.FindAll(x => x.PromotionId == promotionId);
							pe.GiftProducts = giftProducts;
						}

						if (promotionMixRules != null && promotionMixRules.Count > 0)
						{
							var mixRules = promotionMixRules.FindAll(x => x.PromotionId == promotionId);
							pe.MixRules = mixRules;
						}

						if (promotionProducts != null && promotionProducts.Count > 0)
						{
							var products = promotionProducts.FindAll(x => x.PromotionId == promotionId);
							pe.Products = products;
						}

						if (promotionProductBlacks != null && promotionProductBlacks.Count > 0)
						{
							var productBlacks = promotionProductBlacks.FindAll(x => x.PromotionId == promotionId);
							pe.ProductBlacks = productBlacks;
						}

						promotionEntitys.Add(pe);
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Error(ex, "缓存促销单异常");
			}

			// Assigned even after an exception, so the cache then holds whatever entities were
			// built before the failure.
			BusinessDataCache.Cache.PromotionEntitys = promotionEntitys;
		}
		#endregion
	}
}
