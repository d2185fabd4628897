/*
 * Drives the cashier sale against the in-process server: each test starts the server, and the
 * first test in the process also registers the device, logs the cashier in, opens a shift and
 * downloads the data. Products are added the way the cashier page does, then PromotionEngine
 * recalculates the order, and the tests assert receivable amounts, quantities and which promotion
 * plan priced a line. The static download flag keeps that setup to a single run, so later tests
 * share the downloaded cache.
 */
using Android.Runtime;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Microsoft.Maui.ApplicationModel;
using StandIn.Server;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The cashier sale on the seed data downloaded from the server stand-in: items added, changed and removed with the
/// order's totals, an order hung and taken back, and each downloaded promotion type pricing its product.
/// </summary>
[Collection("api")]
public class PosSaleTests
{
    [Fact]
    public async Task ItemsAreAddedChangedAndRemovedAndTheTotalsFollow()
    {
        await using var server = await StartSale();
        var order = OrderBusiness.Instance.NewOrderObject();
        var cola = await Add(order, "1", 1m);
        var tissue = await Add(order, "4", 1m);
        // The later asserts imply a cola unit price of 3.0 and tissue 3.9: 3.0 + 3.9 = 6.9.
        Assert.Equal(6.9m, order.ReceivableAmount);

        cola.Quantity = 3m;
        await PromotionEngine.CalculateOrder(order);
        // 3 × 3.0 + 3.9 = 12.9, and the quantity is 3 + 1 = 4.
        Assert.Equal(12.9m, order.ReceivableAmount);
        Assert.Equal(4m, order.TotalQuantity);

        var price = PromotionBusiness.NewPromotion(tissue, PromotionType.BargainCommodity);
        price.BargainPrice = 3.5m;
        tissue.Promotions.Add(price);
        var discount = PromotionBusiness.NewPromotion(cola, PromotionType.ProductDiscount);
        discount.BargainPrice = 2.7m;
        cola.Promotions.Add(discount);
        await PromotionEngine.CalculateOrder(order);
        // Tissue at 3.5 saves 0.4 and cola at 2.7 × 3 = 8.1 saves 0.9: 8.1 + 3.5 = 11.6, with a
        // 1.3 discount.
        Assert.Equal(11.6m, order.ReceivableAmount);
        Assert.Equal(1.3m, order.DiscountAmount);

        var orderDiscount = PromotionBusiness.NewPromotion(order, PromotionType.OrderDiscount);
        orderDiscount.DiscountRate = 0.9m;
        PromotionEngine.ApplyOrderPromotion(order, orderDiscount);
        // The 0.9 rate is applied to the promoted total: 11.6 × 0.9 = 10.44.
        Assert.Equal(10.44m, order.ReceivableAmount);

        order.Items.Remove(tissue);
        await PromotionEngine.CalculateOrder(order);
        // The order discount survives recalculation: without tissue, 8.1 × 0.9 = 7.29.
        Assert.Equal(7.29m, order.ReceivableAmount);
        Assert.Equal(3m, order.TotalQuantity);
    }

    [Fact]
    public async Task HungOrderIsTakenBackWithItsItems()
    {
        await using var server = await StartSale();
        var order = OrderBusiness.Instance.NewOrderObject();
        await Add(order, "1", 2m);
        await Add(order, "7", 1m);

        var orderTemp = await OrderBusiness.Instance.HangOrder(order);
        // The search text has to match the hung order, which then appears in the result.
        Assert.Contains(await OrderBusiness.Instance.QueryHangOrders("纯牛奶"), x => x.Id == orderTemp.Id);

        var taken = await OrderBusiness.Instance.TakeHangOrder(orderTemp);
        Assert.Equal(order.Id, taken.Id);
        // Two colas at 3.0 plus product 7 at 3.2 (as in the promotion row below) give 9.2.
        Assert.Equal(9.2m, taken.ReceivableAmount);
        Assert.All(taken.Items, x => Assert.Equal(OrderItemJoinType.Suspend, x.JoinType));
        Assert.DoesNotContain(await OrderBusiness.Instance.QueryHangOrders(), x => x.Id == orderTemp.Id);
        // An order without items cannot be hung.
        await Assert.ThrowsAsync<MessageException>(() => OrderBusiness.Instance.HangOrder(OrderBusiness.Instance.NewOrderObject()));
    }

    [Fact]
    public async Task TierPriceOfALineFollowsItsOwnPricesNotTheLineLastAdded()
    {
        await using var server = await StartSale();
        var order = OrderBusiness.Instance.NewOrderObject();
        var water = await Add(order, "6", 3m);
        await Add(order, "1", 1m);

        // Water's quantity tier of 1.5 must hold after another product is added: 3 × 1.5 = 4.5.
        Assert.Equal(1.5m, water.Price);
        Assert.Equal(4.5m, water.TotalReceivableAmonut);
    }

    /// <summary>
    /// Each row holds a plan type, a product, a quantity and the expected receivable; the amount is
    /// a double because attribute arguments cannot be decimal, and some plans appear with two
    /// quantities to show the tier.
    /// </summary>
    [Theory]
    [InlineData("p_t_s_zjtj", "5", 1, 2.5)]
    [InlineData("p_t_s_fullquantity", "6", 3, 4.5)]
    [InlineData("p_d_s_zjzk", "7", 1, 3.2)]
    [InlineData("b_d_s_zjzk", "8", 1, 5.4)]
    [InlineData("c_d_s_zjzk", "9", 1, 22)]
    [InlineData("cab_d_m_zjzk", "10", 1, 9)]
    [InlineData("p_t_s_doubleprice", "11", 2, 7.5)]
    [InlineData("c_t_s_doubleprice", "12", 2, 9)]
    [InlineData("b_t_s_doubleprice", "13", 2, 12)]
    [InlineData("a_d_s_zjzk", "14", 1, 9.5)]
    [InlineData("a_d_s_fullmoney", "15", 3, 4.8)]
    [InlineData("p_d_s_fullquantity", "16", 5, 19)]
    [InlineData("p_d_m_rxz", "17", 2, 2)]
    [InlineData("p_t_s_tjzh", "18", 3, 12)]
    [InlineData("p_t_s_tjzh", "18", 4, 16)]
    [InlineData("p_f_s_singlensm", "19", 2, 13)]
    [InlineData("b_f_s_giftlowerproduct", "20", 2, 15.8)]
    [InlineData("b_f_s_giftlowerproduct", "20", 3, 23.7)]
    [InlineData("p_t_s_ryx", "21", 1, 0)]
    [InlineData("p_t_s_ryx", "21", 3, 1)]
    [InlineData("p_f_s_npmgiftproduct", "22", 2, 30)]
    [InlineData("b_f_s_npmgiftproduct", "1", 4, 12)]
    [InlineData("cab_f_m_quantitygiftproduct", "4", 10, 39)]
    public async Task EachDownloadedPromotionTypePricesTheOrder(string plan, string productId, int quantity, double receivable)
    {
        await using var server = await StartSale();
        var order = OrderBusiness.Instance.NewOrderObject();
        await Add(order, productId, quantity);

        Assert.Equal((decimal)receivable, order.ReceivableAmount);
        // Plans are collected from line promotions, and also from order promotions that carry at
        // least one gift with a positive quantity, so gift plans are found too.
        var promoted = order.Items.SelectMany(x => x.Promotions).Select(x => x.PromotionPlan)
            .Concat(order.Promotions.Where(x => x.GiftProducts != null && x.GiftProducts.Exists(g => g.Quantity > 0)).Select(x => x.PromotionPlan));
        Assert.Contains(plan, promoted);
    }

    [Fact]
    public async Task ComboTierWithoutQuantityLimitLeavesTheComboPrice()
    {
        await using var server = await StartSale();
        // Copies the combo's first product entry with no lower quantity limit and puts it first; 3
        // units must still cost 12, as in the row above.
        var combo = BusinessDataCache.Cache.PromotionEntitys.Single(x => x.Ticket.Type == "p_t_s_tjzh");
        var tier = ObjectCopyUtil.DeepCloneByEmit(combo.Products[0]);
        tier.Id = "pp14-0";
        tier.LowerQuantityLimit = 0;
        combo.Products.Insert(0, tier);
        var order = OrderBusiness.Instance.NewOrderObject();
        await Add(order, "18", 3);

        Assert.Equal(12m, order.ReceivableAmount);
    }

    /// <summary>
    /// The server stand-in with the seed, the device registered, the cashier logged in on a shift and the data downloaded
    /// (once per test process).
    /// </summary>
    private static async Task<IAsyncDisposable> StartSale()
    {
        // Each test starts its own server on the same port and disposes it on return.
        var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", Path.Combine(TestPlatform.DataDir, "server"), Path.Combine(AppContext.BaseDirectory, "seed.json"));
        // Register, login, shift and download run once per test process; later tests reuse the
        // downloaded data.
        if (!_downloaded)
        {
            // A zero handle is passed with DoNotTransfer, and OnCreate runs the app's startup.
            new DALLALIN.RENRIRA.AndroidClient.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
            await new InitBusiness().CreateTables();
            await BusinessDataCache.LoadCache(_ => { });
            var authc = await new CommonApi().Register("1001", "001", BusinessConsts.CurrentTerminalType, AppInfo.VersionString);
            await BusinessDataCache.Cache.Save(authc.CopyFrom<RegiserResponse, Authc>());
            await BusinessDataCache.Cache.UpdateCache<Authc>();
            BusinessConsts.Worker = (await new CommonApi().Login(new { WorkerNo = "1001", Password = "123456" })).Item3;
            // A shift log is built before the download, as the cashier works on a shift.
            await new OverShiftBusiness().BuilderShiftLog();
            await new DownloadDataBusiness(true).StartDownload();
            _downloaded = true;
        }
        // Runs for every test, including those that skip the download.
        PromotionBusiness.CachePromotionTicket();
        return server;
    }

    private static bool _downloaded;

    /// <summary>
    /// Adds a product as the cashier page does: a new line, generated, then the order recalculated with promotions.
    /// </summary>
    private static async Task<OrderItem> Add(OrderObject order, string productId, decimal quantity)
    {
        // Single fails the test if the product is missing from sale or listed twice.
        var product = ProductBusiness.Instance.GetPosCanSaleProduct().Single(x => x.Id == productId);
        var item = OrderBusiness.Instance.NewOrderItem(order, product, OrderItemJoinType.Normal);
        item.Quantity = quantity;
        // Item1 reports success, and Item3 holds the lines to add; the returned item is the line
        // created above.
        var result = OrderBusiness.Instance.GenerateOrderItem(order, product, item, true);
        Assert.True(result.Item1);
        order.Items.AddRange(result.Item3);
        await PromotionEngine.CalculateOrder(order);
        return item;
    }
}
