/*
 * Checks two parts of order pricing without any server. OrderBusiness.CalculateMaling runs on one
 * amount per rule. A direct special-price promotion runs through PromotionEngine and then
 * OrderBusiness.Calculate over a two-line order. The promotion test sets the cache, authc, worker
 * and shift by hand before any order is built.
 */
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using SQLite;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The POS order rules: the rounding-off ("抹零") rules and a single-item promotion priced into an order's totals.
/// </summary>
[Collection("api")]
public class PosOrderTests
{
    /// <summary>
    /// Each row gives a rule, an amount and what the rule takes off, where a negative value raises
    /// the total. For example, 12.36 under 角以下直接进入与五角 gives -0.64, so the total becomes 13.00;
    /// 整数元百元进一 on 123.40 takes off 23.40, leaving 100.
    /// </summary>
    [Theory]
    [InlineData(MalingEnums.精确到角, 12.36, 0.36)]
    [InlineData(MalingEnums.精确到角, 12.50, -0.50)]
    [InlineData(MalingEnums.角以下直接去掉, 12.36, 0.36)]
    [InlineData(MalingEnums.角以下直接进入与五角, 12.36, -0.64)]
    [InlineData(MalingEnums.角以下直接进入与五角, 12.00, 0)]
    [InlineData(MalingEnums.精确到分, 12.36, -0.04)]
    [InlineData(MalingEnums.分以下直接去掉, 12.36, 0.06)]
    [InlineData(MalingEnums.分以下直接进一, 12.36, -0.04)]
    [InlineData(MalingEnums.分以下直接进一, 12.30, 0)]
    [InlineData(MalingEnums.角5分3456抹掉, 12.36, 0.31)]
    [InlineData(MalingEnums.角5分3456抹掉, 12.03, 0.03)]
    [InlineData(MalingEnums.角5分89抹掉, 12.36, -0.64)]
    [InlineData(MalingEnums.角5分89抹掉, 12.03, -0.02)]
    [InlineData(MalingEnums.角5分89抹掉, 12.00, 0)]
    [InlineData(MalingEnums.整数元五元进一, 23.40, 3.40)]
    [InlineData(MalingEnums.整数元十元进一, 23.40, 3.40)]
    [InlineData(MalingEnums.整数元百元进一, 123.40, 23.40)]
    public void MalingTakesOffWhatEachRuleSays(MalingEnums rule, double amount, double expected)
    {
        // InlineData cannot hold decimals, so doubles are cast; two-place values such as 12.36
        // cast to exactly 12.36.
        Assert.Equal((decimal)expected, OrderBusiness.CalculateMaling(rule, (decimal)amount));
    }

    [Fact]
    public async Task DirectSpecialPricePromotesOnlyItsProductAndTheOrderTotalsFollow()
    {
        // DataDir is read only for what its getter does; the value is discarded.
        _ = TestPlatform.DataDir;
        // Only the LineSalesSetting table is created, and then its cache is loaded.
        await new SQLiteAsyncConnection(BaseBusiness.DbPath).CreateTableAsync<LineSalesSetting>();
        await BusinessDataCache.Cache.UpdateCache<LineSalesSetting>();
        BusinessDataCache.Cache.Authc = new Authc { TenantId = "t1", StoreId = "s1", StoreNo = "001", PosNo = "01" };
        BusinessConsts.Worker = new Worker { Id = "w1", No = "1001", Name = "收银员" };
        BusinessConsts.Shift = new ShiftLog { Id = "sh1", No = "0001", Name = "默认班次" };
        BusinessDataCache.Cache.PromotionEntitys =
        [
            new PromotionEntity
            {
                // Promotion type p_t_s_zjtj with a date range and an all-day time window that
                // cover the run; its one product row prices spec-a at 7.5.
                Ticket = new PromotionTicket { Id = "p1", Type = "p_t_s_zjtj", Sn = "1", Mode = "1", StartDate = "2020-01-01", EndDate = "2099-12-31", StartTime = "00:00:00", EndTime = "23:59:59" },
                Products = [new PromotionProduct { Id = "r1", PromotionId = "p1", SpecId = "spec-a", SpecialPrice = 7.5m }]
            }
        ];

        var orderBusiness = OrderBusiness.Instance;
        var order = orderBusiness.NewOrderObject();
        // Two of spec-a at 10 and one of spec-b at 5; only spec-a is in the promotion.
        var promoted = orderBusiness.NewOrderItem(order, new ProductExt { Id = "a", SpecId = "spec-a", Name = "可乐", SalePrice = 10m }, OrderItemJoinType.Normal);
        promoted.Quantity = 2;
        order.Items.Add(promoted);
        var other = orderBusiness.NewOrderItem(order, new ProductExt { Id = "b", SpecId = "spec-b", Name = "雪碧", SalePrice = 5m }, OrderItemJoinType.Normal);
        order.Items.Add(other);

        // Calculate reports true for the promoted line and false for the other one.
        Assert.True((await PromotionEngine.Calculate(order, promoted)).Item1);
        Assert.False((await PromotionEngine.Calculate(order, other)).Item1);
        OrderBusiness.Calculate(order);

        // For spec-a, the amount is 2 × 10 = 20 and 2 × 7.5 = 15 is receivable, a discount of 5.
        // The order's amount is 20 + 5 = 25, with a discount of 5, 20 receivable and 2 + 1 = 3
        // items.
        Assert.Equal(7.5m, promoted.Price);
        Assert.Equal(20m, promoted.Amount);
        Assert.Equal(5m, promoted.TotalDiscountAmount);
        Assert.Equal(15m, promoted.TotalReceivableAmonut);
        Assert.Empty(other.Promotions);
        Assert.Equal(5m, other.TotalReceivableAmonut);
        Assert.Equal(25m, order.Amount);
        Assert.Equal(5m, order.DiscountAmount);
        Assert.Equal(20m, order.ReceivableAmount);
        Assert.Equal(3m, order.TotalQuantity);
    }
}
