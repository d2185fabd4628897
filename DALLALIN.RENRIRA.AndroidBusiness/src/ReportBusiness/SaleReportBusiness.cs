/*
 * Builds report queries over the locally stored orders, their items, pays and item promotions, and
 * also over shift tickets and online pay logs. Each query is assembled in a StringBuilder with ?
 * placeholders, while a parallel argument list collects the values in the same order. OrderWhere
 * holds the order filters, ItemWhere adds item filters on top of them, and Add appends a condition
 * only when its value is given. List and count methods share one builder, so page counts match the
 * listed rows. Rows are read through the BaseBusiness Query and ExecuteScalar calls into the
 * caller's row type.
 */
using System.Text;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;

namespace DALLALIN.RENRIRA.AndroidBusiness.ReportBusiness;

/// <summary>
/// 销售汇总的分组方式
/// </summary>
public enum SaleSummaryType
{
    /// <summary>
    /// 不分组（合计）
    /// </summary>
    None,
    /// <summary>
    /// Each grouping value picks the key columns and the GROUP BY clause in SummarySql.
    /// </summary>
    Product,
    Category,
    Brand,
    Supplier,
    Store,
}

/// <summary>
/// 销售报表：从本机保存的订单（pos_order、pos_order_item、pos_order_pay、pos_order_item_promotion）与交班单统计；
/// 行类型由调用方给出，按列名（别名）取值
/// </summary>
public class SaleReportBusiness : BaseBusiness
{
    #region 单例
    private static object _lock = new object();

    private SaleReportBusiness() { }

    private static SaleReportBusiness _instance = null;
    public static SaleReportBusiness Instance
    {
        get
        {
            // The unlocked check skips locking once the instance exists; the second check inside
            // the lock stops two racing threads from both creating an instance.
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new SaleReportBusiness();
                    }
                }
            }
            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// 明细的金额列：数量、金额、优惠、应收、成本，及涉及的订单数
    /// </summary>
    private const string ItemSums = @"round(sum(oi.quantity), 3) as quantity, round(sum(oi.totalAmount), 2) as amount, round(sum(oi.totalDiscountAmount), 2) as discountAmount,
        round(sum(oi.totalReceivableAmount), 2) as receivableAmount, round(sum(oi.purPrice * oi.quantity), 2) as costAmount, count(distinct o.id) as orderCount";

    /// <summary>
    /// The leading space is needed because this is appended right after ItemSums; the inner join
    /// leaves out items whose order row is missing.
    /// </summary>
    private const string ItemFrom = " from pos_order_item oi inner join pos_order o on o.id = oi.orderId";

    #region 条件

    /// <summary>
    /// 订单的条件（别名 o）：完成时间在日期内，正常（销售、部分退、退货）或作废的订单
    /// </summary>
    private static void OrderWhere(SaleReportParam p, StringBuilder sql, List<object> args)
    {
        // Dates are widened to whole days, so the end date is included up to 23:59:59.
        sql.Append(" where o.finishDate >= ? and o.finishDate <= ?");
        args.Add(p.BeginTime.ToString("yyyy-MM-dd 00:00:00"));
        args.Add(p.EndTime.ToString("yyyy-MM-dd 23:59:59"));
        // Invalid selects status 1 only, otherwise statuses 2, 3 and 4; a given OrderStatus
        // narrows this further, so a status outside the chosen set returns nothing.
        sql.Append(p.Invalid ? " and o.orderStatus = 1" : " and o.orderStatus in (2, 3, 4)");
        // The nullable cast keeps the argument null when the filter is unset, although Add already
        // skips on the raw value.
        Add(sql, args, p.OrderStatus, " and o.orderStatus = ?", (int?)p.OrderStatus);
        Add(sql, args, p.OrderSource, " and o.orderSource = ?", (int?)p.OrderSource);
        Add(sql, args, p.WorkerNo, " and o.workerNo = ?", p.WorkerNo);
        Add(sql, args, p.PayModeNo, " and exists (select 1 from pos_order_pay op where op.orderId = o.id and op.[no] = ?)", p.PayModeNo);
        Add(sql, args, p.TradeNo, " and o.tradeNo like ?", $"%{p.TradeNo}%");
        // The same pattern is added four times, once per placeholder, so Member "12" gives "%12%"
        // for the name, number, mobile and card face.
        Add(sql, args, p.Member, " and (o.memberName like ? or o.memberNo like ? or o.memberMobileNo like ? or o.cardFaceNo like ?)", $"%{p.Member}%", 4);
        // Here the pattern fills five placeholders, covering the trade number, order number,
        // member name, mobile and card face.
        Add(sql, args, p.Keyword, " and (o.tradeNo like ? or o.orderNo like ? or o.memberName like ? or o.memberMobileNo like ? or o.cardFaceNo like ?)", $"%{p.Keyword}%", 5);
    }

    /// <summary>
    /// 明细的条件（别名 oi）：订单条件之外，商品、类别（含下级）、品牌、供应商、营业员、优惠类型与销售方式；套餐标题行不计
    /// </summary>
    private static void ItemWhere(SaleReportParam p, StringBuilder sql, List<object> args)
    {
        OrderWhere(p, sql, args);
        sql.Append(" and oi.rowType <> 3");
        // A category matches when ",id,path," contains ",X,". A category with id 7 and path 1,3
        // gives ",7,1,3," and is found for CategoryId 3 or 7, but not for 13.
        Add(sql, args, p.CategoryId, " and oi.categoryId in (select pc.id from pos_product_category pc where ',' || pc.id || ',' || pc.path || ',' like '%,' || ? || ',%')", p.CategoryId);
        Add(sql, args, p.BrandId, " and oi.brandId = ?", p.BrandId);
        Add(sql, args, p.SupplierId, " and oi.supplierId = ?", p.SupplierId);
        Add(sql, args, p.SalesCode, " and oi.salesCode = ?", p.SalesCode);
        Add(sql, args, p.BarCode, " and oi.barCode like ?", $"%{p.BarCode}%");
        Add(sql, args, p.SubNo, " and oi.subNo like ?", $"%{p.SubNo}%");
        Add(sql, args, p.ProductName, " and oi.productName like ?", $"%{p.ProductName}%");
        // NONE means no promotion-type filter; otherwise the item needs at least one promotion row
        // of that type.
        if (p.PromotionType != PromotionType.NONE)
        {
            sql.Append(" and exists (select 1 from pos_order_item_promotion ip where ip.itemId = oi.id and ip.promotionType = ?)");
            args.Add((int)p.PromotionType);
        }
        // "1" keeps non-gift items of orders whose status is not 2, "2" keeps gift items, and "3"
        // keeps orders with status 2; any other value adds no filter.
        switch (p.SaleType)
        {
            case "1":
                sql.Append(" and oi.giftQuantity = 0 and o.orderStatus <> 2");
                break;
            case "2":
                sql.Append(" and oi.giftQuantity > 0");
                break;
            case "3":
                sql.Append(" and o.orderStatus = 2");
                break;
        }
    }

    /// <summary>
    /// 有值的条件加入查询，其参数按占位符个数重复
    /// </summary>
    private static void Add(StringBuilder sql, List<object> args, object value, string condition, object arg, int count = 1)
    {
        // Only null values and empty strings are skipped, so zero or false values still add their
        // condition.
        if (value == null || value is string text && string.IsNullOrEmpty(text)) return;
        sql.Append(condition);
        // The argument is repeated count times, which keeps placeholders and arguments aligned.
        for (var i = 0; i < count; i++) args.Add(arg);
    }

    #endregion

    #region 明细与汇总

    /// <summary>
    /// 销售汇总：按商品（规格）、类别、品牌、供应商或门店分组的数量与金额，按应收金额从高到低；None 得到一行合计。
    /// pageSize 为 0 时不分页
    /// </summary>
    public Task<List<T>> QuerySaleSummary<T>(SaleReportParam p, SaleSummaryType type, int pageIndex = 1, int pageSize = 0) where T : new()
    {
        var (sql, args) = SummarySql(p, type);
        // Only grouped summaries are ordered; None has no key columns and no GROUP BY, so it
        // returns one aggregate row.
        if (type != SaleSummaryType.None) sql += " order by receivableAmount desc";
        // A pageSize above zero uses the paged Query overload with pageIndex; otherwise all rows
        // are returned.
        return pageSize > 0 ? Query<T>(sql, pageIndex, pageSize, args.ToArray()) : Query<T>(sql, args.ToArray());
    }

    /// <summary>
    /// 销售汇总的行数（分页用）
    /// </summary>
    public Task<int> CountSaleSummary(SaleReportParam p, SaleSummaryType type)
    {
        var (sql, args) = SummarySql(p, type);
        // The grouped SQL is wrapped as a subquery, so the count is the number of groups; for None
        // it is 1.
        return ExecuteScalar<int>($"select count(1) from ({sql})", args.ToArray());
    }

    private static (string, List<object>) SummarySql(SaleReportParam p, SaleSummaryType type)
    {
        // Each column list ends with a comma so ItemSums can follow directly; the default arm
        // gives no columns and no grouping.
        var (columns, group) = type switch
        {
            SaleSummaryType.Product => ("oi.productId, oi.specId, oi.barCode, oi.subNo, oi.productName, oi.specName, oi.categoryName, oi.brandName,", " group by oi.productId, oi.specId"),
            SaleSummaryType.Category => ("oi.categoryId, oi.categoryNo, oi.categoryName,", " group by oi.categoryId"),
            SaleSummaryType.Brand => ("oi.brandId, oi.brandName,", " group by oi.brandId"),
            SaleSummaryType.Supplier => ("oi.supplierId, oi.supplierName,", " group by oi.supplierId"),
            SaleSummaryType.Store => ("o.storeNo, o.storeName,", " group by o.storeNo"),
            _ => ("", ""),
        };
        var sql = new StringBuilder($"select {columns} {ItemSums}{ItemFrom}");
        var args = new List<object>();
        // The conditions go in before GROUP BY, so they filter rows rather than groups.
        ItemWhere(p, sql, args);
        sql.Append(group);
        return (sql.ToString(), args);
    }

    /// <summary>
    /// 商品销售明细：订单的明细行（带交易号、完成时间与收银员），新的在前
    /// </summary>
    public Task<List<OrderItem>> QuerySaleItems(SaleReportParam p, int pageIndex, int pageSize)
    {
        var sql = new StringBuilder("select oi.*" + ItemFrom);
        var args = new List<object>();
        ItemWhere(p, sql, args);
        // Newest finish time comes first, then rows are ordered by order number within the same
        // time.
        sql.Append(" order by o.finishDate desc, oi.orderNo");
        return Query<OrderItem>(sql.ToString(), pageIndex, pageSize, args.ToArray());
    }

    /// <summary>
    /// 商品销售明细的行数（分页用）
    /// </summary>
    public Task<int> CountSaleItems(SaleReportParam p)
    {
        var sql = new StringBuilder("select count(1)" + ItemFrom);
        var args = new List<object>();
        ItemWhere(p, sql, args);
        // This count uses the same filters as QuerySaleItems, so it matches that method's total
        // across pages.
        return ExecuteScalar<int>(sql.ToString(), args.ToArray());
    }

    /// <summary>
    /// 按支付方式汇总的笔数与金额（退货的支付为负）
    /// </summary>
    public Task<List<T>> QueryPaySummary<T>(SaleReportParam p) where T : new()
    {
        // Rows are grouped by pay mode number and the name is taken from a row of the group;
        // count(1) counts pay rows, not orders.
        var sql = new StringBuilder("select p.[no] as payModeNo, p.name as payModeName, count(1) as quantity, round(sum(p.paidAmount), 2) as amount from pos_order_pay p inner join pos_order o on o.id = p.orderId");
        var args = new List<object>();
        OrderWhere(p, sql, args);
        sql.Append(" group by p.[no] order by p.[no]");
        return Query<T>(sql.ToString(), args.ToArray());
    }

    /// <summary>
    /// 支付流水：每笔支付带订单的交易号、时间、状态、收银员、营业员与会员，新的在前
    /// </summary>
    public Task<List<T>> QueryPays<T>(SaleReportParam p, int pageIndex, int pageSize) where T : new()
    {
        var sql = new StringBuilder(@"select o.tradeNo, o.finishDate, o.orderStatus, o.workerName, o.salesName, o.memberName, o.memberMobileNo,
            p.[no] as payModeNo, p.name as payModeName, p.paidAmount, p.payNo, p.voucherNo from pos_order_pay p inner join pos_order o on o.id = p.orderId");
        var args = new List<object>();
        OrderWhere(p, sql, args);
        // When PayModeNo is set, OrderWhere already keeps orders that have that mode; this row
        // filter also limits the listed pays to that mode.
        Add(sql, args, p.SalesCode, " and o.salesCode = ?", p.SalesCode);
        Add(sql, args, p.PayModeNo, " and p.[no] = ?", p.PayModeNo);
        sql.Append(" order by o.finishDate desc, p.orderNo");
        return Query<T>(sql.ToString(), pageIndex, pageSize, args.ToArray());
    }

    /// <summary>
    /// 支付流水的合计：笔数（quantity）与金额（amount）
    /// </summary>
    public async Task<T> QueryPaysTotal<T>(SaleReportParam p) where T : new()
    {
        var sql = new StringBuilder("select count(1) as quantity, round(ifnull(sum(p.paidAmount), 0), 2) as amount from pos_order_pay p inner join pos_order o on o.id = p.orderId");
        var args = new List<object>();
        OrderWhere(p, sql, args);
        Add(sql, args, p.SalesCode, " and o.salesCode = ?", p.SalesCode);
        Add(sql, args, p.PayModeNo, " and p.[no] = ?", p.PayModeNo);
        // An empty result gives a new T, and ifnull makes the sum 0 when no rows match.
        return (await Query<T>(sql.ToString(), args.ToArray())).FirstOrDefault() ?? new T();
    }

    /// <summary>
    /// 按优惠类型汇总：参与的订单数与优惠金额
    /// </summary>
    public Task<List<T>> QueryDiscountSummary<T>(SaleReportParam p) where T : new()
    {
        // Promotion rows are joined to items and orders so that ItemWhere's oi and o conditions
        // apply; quantity counts distinct orders.
        var sql = new StringBuilder(@"select ip.promotionType, count(distinct o.id) as quantity, round(sum(ip.discountAmount), 2) as amount
            from pos_order_item_promotion ip inner join pos_order_item oi on oi.id = ip.itemId inner join pos_order o on o.id = oi.orderId");
        var args = new List<object>();
        ItemWhere(p, sql, args);
        // Promotion types whose discounts sum to zero are left out.
        sql.Append(" group by ip.promotionType having sum(ip.discountAmount) <> 0");
        return Query<T>(sql.ToString(), args.ToArray());
    }

    #endregion

    #region 订单

    /// <summary>
    /// 订单列表，新的在前
    /// </summary>
    public Task<List<OrderObject>> QueryOrders(SaleReportParam p, int pageIndex, int pageSize)
    {
        var sql = new StringBuilder("select o.* from pos_order o");
        var args = new List<object>();
        OrderWhere(p, sql, args);
        sql.Append(" order by o.finishDate desc");
        return Query<OrderObject>(sql.ToString(), pageIndex, pageSize, args.ToArray());
    }

    /// <summary>
    /// 订单的合计：单数（quantity）、消费金额（amount）、优惠金额（discountAmount）、应收金额（receivableAmount）
    /// </summary>
    public async Task<T> QueryOrdersTotal<T>(SaleReportParam p) where T : new()
    {
        var sql = new StringBuilder(@"select count(1) as quantity, round(ifnull(sum(o.amount), 0), 2) as amount, round(ifnull(sum(o.discountAmount), 0), 2) as discountAmount,
            round(ifnull(sum(o.receivableAmount), 0), 2) as receivableAmount from pos_order o");
        var args = new List<object>();
        OrderWhere(p, sql, args);
        // ifnull keeps the sums at 0 when nothing matches, and an empty result gives a new T.
        return (await Query<T>(sql.ToString(), args.ToArray())).FirstOrDefault() ?? new T();
    }

    #endregion

    #region 交班记录

    /// <summary>
    /// 交班单：交班日期在日期内，收银员、交班单号或班次号，新的在前
    /// </summary>
    public Task<List<ShiftOverTicket>> QueryShiftTickets(DateTime beginTime, DateTime endTime, string workNo, string no, int pageIndex, int pageSize)
    {
        var (sql, args) = ShiftSql("select *", beginTime, endTime, workNo, no);
        // The ordering is appended outside ShiftSql, so the count query stays unordered.
        return Query<ShiftOverTicket>(sql + " order by o.datetimeShift desc", pageIndex, pageSize, args.ToArray());
    }

    /// <summary>
    /// 交班单的张数（分页用）
    /// </summary>
    public Task<int> CountShiftTickets(DateTime beginTime, DateTime endTime, string workNo, string no)
    {
        var (sql, args) = ShiftSql("select count(1)", beginTime, endTime, workNo, no);
        return ExecuteScalar<int>(sql, args.ToArray());
    }

    private static (string, List<object>) ShiftSql(string select, DateTime beginTime, DateTime endTime, string workNo, string no)
    {
        // The shift time range is widened to whole days, the same way as in OrderWhere.
        var sql = new StringBuilder(select + " from pos_shift_over_ticket o where o.datetimeShift >= ? and o.datetimeShift <= ?");
        var args = new List<object> { beginTime.ToString("yyyy-MM-dd 00:00:00"), endTime.ToString("yyyy-MM-dd 23:59:59") };
        Add(sql, args, workNo, " and o.workNo = ?", workNo);
        // The same pattern fills both placeholders, so it matches either the ticket number or the
        // shift number.
        Add(sql, args, no, " and (o.[no] like ? or o.shiftNo like ?)", $"%{no}%", 2);
        return (sql.ToString(), args);
    }

    /// <summary>
    /// 交班单的支付与现金汇总（补打用）：保存的收银、零钱、礼品卡支付行，按支付方式合并的支付，收银支付中的销售与退货
    /// </summary>
    public async Task<ShiftOverTicket> LoadShiftTicket(ShiftOverTicket ticket)
    {
        // All pay rows of the ticket are loaded once and then split by BusinessType.
        var pays = await Query<ShiftOverTicketPay>(x => x.TicketId == ticket.Id);
        // A ticket without a cash row gets an empty ShiftOverTicketCash.
        ticket.TicketCash = await Get<ShiftOverTicketCash>(x => x.TicketId == ticket.Id) ?? new ShiftOverTicketCash();
        ticket.POSPays = pays.FindAll(x => x.BusinessType == (int)OrderSourceEnum.PosOrder);
        ticket.SmallChangeAmounts = pays.FindAll(x => x.BusinessType == (int)OrderSourceEnum.SmallChangeOrder);
        ticket.GiftCardPays = pays.FindAll(x => x.BusinessType == (int)OrderSourceEnum.GiftCardSaleOrder);
        // Pays merges every row except the small-change ones, gift-card rows included.
        ticket.Pays = Merge(pays.Except(ticket.SmallChangeAmounts), x => true);
        // Sale pays take the positive POS amounts and refund pays the negative ones; zero amounts
        // fall in neither.
        ticket.SalePays = Merge(ticket.POSPays, x => x.Amount > 0);
        ticket.RefundPays = Merge(ticket.POSPays, x => x.Amount < 0);
        ticket.RePrint = true;
        return ticket;
    }

    /// <summary>
    /// 按支付方式合并笔数与金额
    /// </summary>
    private static List<ShiftOverTicketPay> Merge(IEnumerable<ShiftOverTicketPay> pays, Func<ShiftOverTicketPay, bool> predicate)
    {
        // The rows of a mode merge into one: the name comes from the first row, and quantities and
        // amounts are summed, so amounts 20 and -5 give 15.
        return pays.Where(predicate).GroupBy(x => x.PayModeNo).Select(g => new ShiftOverTicketPay
        {
            PayModeNo = g.Key,
            PayModeName = g.First().PayModeName,
            Quantity = g.Sum(x => x.Quantity),
            Amount = g.Sum(x => x.Amount),
        }).ToList();
    }

    #endregion

    #region 不平线上支付

    /// <summary>
    /// 不平的线上支付：支付中、结果不明的，与支付成功却没有订单引用的，新的在前
    /// </summary>
    public Task<List<OnLinePayLog>> QueryErrorPayLogs(DateTime beginTime, DateTime endTime, OnLinePayBusTypeEnum? busType, string workerNo, string tradeNo, string payNo, string voucherNo, int pageIndex, int pageSize)
    {
        var (sql, args) = ErrorPaySql("select *", beginTime, endTime, busType, workerNo, tradeNo, payNo, voucherNo);
        return Query<OnLinePayLog>(sql + " order by l.payTime desc", pageIndex, pageSize, args.ToArray());
    }

    /// <summary>
    /// 不平线上支付的笔数（分页用）
    /// </summary>
    public Task<int> CountErrorPayLogs(DateTime beginTime, DateTime endTime, OnLinePayBusTypeEnum? busType, string workerNo, string tradeNo, string payNo, string voucherNo)
    {
        var (sql, args) = ErrorPaySql("select count(1)", beginTime, endTime, busType, workerNo, tradeNo, payNo, voucherNo);
        return ExecuteScalar<int>(sql, args.ToArray());
    }

    private static (string, List<object>) ErrorPaySql(string select, DateTime beginTime, DateTime endTime, OnLinePayBusTypeEnum? busType, string workerNo, string tradeNo, string payNo, string voucherNo)
    {
        // Statuses Pay, Exception and LOGICALERROR are listed whatever their quote status, while
        // PaySuccess is listed only when the pay is unquoted.
        var sql = new StringBuilder(select + " from pos_online_pay_log l where l.payTime >= ? and l.payTime <= ? and (l.status in (?, ?, ?) or (l.status = ? and l.quoteStatus = ?))");
        // The argument order follows the placeholders: two dates, three statuses, then the success
        // status and the quote status.
        var args = new List<object> { beginTime.ToString("yyyy-MM-dd 00:00:00"), endTime.ToString("yyyy-MM-dd 23:59:59"),
            (int)VelviNix.OrderStaus.Pay, (int)VelviNix.OrderStaus.Exception, (int)VelviNix.OrderStaus.LOGICALERROR, (int)VelviNix.OrderStaus.PaySuccess, (int)OnlinePayQuoteStatusEnum.UnQuoted };
        // A null busType adds no filter.
        Add(sql, args, busType, " and l.busType = ?", (int?)busType);
        Add(sql, args, workerNo, " and l.workerNo = ?", workerNo);
        // The tradeNo filter is matched against busNo.
        Add(sql, args, tradeNo, " and l.busNo like ?", $"%{tradeNo}%");
        Add(sql, args, payNo, " and l.payNo like ?", $"%{payNo}%");
        Add(sql, args, voucherNo, " and l.voucherNo like ?", $"%{voucherNo}%");
        return (sql.ToString(), args);
    }

    #endregion
}
