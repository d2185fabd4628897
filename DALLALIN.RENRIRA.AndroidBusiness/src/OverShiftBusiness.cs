/*
 * Computes and records a point-of-sale shift handover. LoadShiftInfo finds the open shift row for
 * the current store, worker and terminal. It then runs a fixed series of summary queries, each
 * appending pay rows to a shared list and adding to shared cash and system totals held in fields.
 * Finally it merges the rows by pay number and splits order pays into sale and refund lists.
 * OverShift reloads, checks that the pay-row count still matches the one taken while loading,
 * builds the ticket from the loaded fields with BuildTicket and saves ticket, pay rows, cash
 * detail and the closed shift together. BuilderShiftLog opens a default shift when none is open.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidCommon;
using System.Collections.Generic;
using SQLite;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.AndroidBusiness;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// All summary fields are rebuilt by each LoadShiftInfo call. BuildTicket and OverShift only
    /// read and stamp them, so an instance must be loaded, with a shift found, before a ticket can
    /// be built from it.
    /// </summary>
    public class OverShiftBusiness : BaseBusiness
    {
        /// <summary>
        /// 系统班次
        /// </summary>
        private ShiftLog _shift = null;
        /// <summary>
        /// 系统班次
        /// </summary>
        public ShiftLog Shift => _shift;
        /// <summary>
        /// 班次支付方式
        /// </summary>
        private List<ShiftOverTicketPay> _shiftPayList = new List<ShiftOverTicketPay>();
        /// <summary>
        /// 班次支付方式
        /// </summary>
        public List<ShiftOverTicketPay> ShiftPayList => _shiftPayList;
        /// <summary>
        /// 销售支付 poss_order_pay 支付方式
        /// </summary>
        public List<ShiftOverTicketPay> PayList = new List<ShiftOverTicketPay>();
        /// <summary>
        /// 退款支付 poss_order_pay 支付方式
        /// </summary>
        public List<ShiftOverTicketPay> ReturnPayList = new List<ShiftOverTicketPay>();
        /// <summary>
        /// 销售支付方式
        /// </summary>
        private List<ShiftOverTicketPay> _orderPayList = null;
        /// <summary>
        /// Totals per pay number of the POS order pays, built at the end of LoadShiftInfo.
        /// _orderPayList itself keeps one row per pay number and order status, and it is that
        /// unmerged list which BuildTicket turns into stored pay rows.
        /// </summary>
        public List<ShiftOverTicketPay> OrderPayList_item = null;
        public List<ShiftOverTicketPay> OrderPayList => _orderPayList;
        /// <summary>
        /// 微店销售方式
        /// </summary>
        private List<ShiftOverTicketPay> _takeoutPayList = null;
        /// <summary>
        /// 微店销售支付方式
        /// </summary>
        public List<ShiftOverTicketPay> TakeoutPayList => _takeoutPayList;
        /// <summary>
        /// 卡支付方式
        /// </summary>
        private List<ShiftOverTicketPay> _cardPayList;
        /// <summary>
        /// 卡支付方式
        /// </summary>
        public List<ShiftOverTicketPay> CardPayList => _cardPayList;
        /// <summary>
        /// plus会员支付方式
        /// </summary>
        private List<ShiftOverTicketPay> _plusPayList;
        /// <summary>
        /// Plus会员支付方式
        /// </summary>
        public List<ShiftOverTicketPay> PlusPayList => _plusPayList;
        /// <summary>
        /// 礼品卡销售方式
        /// </summary>
        private List<ShiftOverTicketPay> _giftCardSaleList;
        /// <summary>
        /// 礼品卡支付方式
        /// </summary>
        public List<ShiftOverTicketPay> GiftCardSaleList => _giftCardSaleList;
        /// <summary>
        /// 卡销毁方式
        /// </summary>
        private ShiftOverTicketPay _destory;
        /// <summary>
        /// 卡销毁方式
        /// </summary>
        public ShiftOverTicketPay Destory => _destory;
        /// <summary>
        /// 计次充值支付方式
        /// </summary>
        private List<ShiftOverTicketPay> _timeRechargeList;
        /// <summary>
        /// 计次充值支付方式
        /// </summary>
        public List<ShiftOverTicketPay> TimeRechargeList => _timeRechargeList;
        /// <summary>
        /// 销售产品
        /// </summary>
        private List<Dictionary<string, object>> _saleProductList;
        /// <summary>
        /// 销售产品
        /// </summary>
        public List<Dictionary<string, object>> SaleProductList => _saleProductList;
        /// <summary>
        /// 产品类别
        /// </summary>
        private List<Dictionary<string, object>> _productCategoryList;
        /// <summary>
        /// 产品类别
        /// </summary>
        public List<Dictionary<string, object>> ProductCategoryList => _productCategoryList;
        /// <summary>
        /// 销售方式
        /// </summary>
        private List<Dictionary<string, object>> _saleStyleList;
        /// <summary>
        /// 销售方式
        /// </summary>
        public List<Dictionary<string, object>> SaleStyleList => _saleStyleList;
        /// <summary>
        /// 订单优惠汇总
        /// </summary>
        private List<Dictionary<string, object>> _orderDiscountList;
        /// <summary>
        /// 订单优惠汇总
        /// </summary>
        public List<Dictionary<string, object>> OrderDiscountList => _orderDiscountList;
        /// <summary>
        /// 会员零钱存入汇总
        /// </summary>
        private List<ShiftOverTicketPay> _smallChangeAmountList;
        /// <summary>
        /// 会员零钱存入汇总
        /// </summary>
        public List<ShiftOverTicketPay> SmallChangeAmountList => _smallChangeAmountList;
        /// <summary>
        /// 交班的配置
        /// </summary>
        private ShiftOverTicket _shiftOverValues;
        /// <summary>
        /// 保存统计汇总
        /// </summary>
        private ShiftOverTicketCash _cashDetail = new ShiftOverTicketCash();
        /// <summary>
        /// 保存统计汇总
        /// </summary>
        public ShiftOverTicketCash CashDetail => _cashDetail;
        /// <summary>
        /// 交班的配置
        /// </summary>
        public ShiftOverTicket ShiftOverValues => _shiftOverValues;
        /// <summary>
        /// 系统汇总金额
        /// </summary>
        private decimal _amount = 0;
        /// <summary>
        /// 管理后台盲交班设置
        /// </summary>
        private bool _shiftBlindFlag = false;
        /// <summary>
        /// 管理后台是否开启盲交班
        /// </summary>
        public bool ShiftBlindFlag => _shiftBlindFlag;
        /// <summary>
        /// 当前小票总数，用于确认数据是否有变化
        /// </summary>
        private decimal _saleCount = 0;
        /// <summary>
        /// Only the blind-handover flag is read here; every summary field stays empty or null until
        /// LoadShiftInfo runs.
        /// </summary>
        public OverShiftBusiness()
        {
            // Blind mode is on only when the setting is exactly "1"; any other value leaves it
            // off, and BuildTicket then records zero hands money and zero difference.
            _shiftBlindFlag = BusinessDataCache.Cache.GetLineSalesSetting("allow_shift_blind") == "1";
        }
        /// <summary>
        /// 执行交班
        /// </summary>
        /// <param name="memo"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public async Task<ShiftOverTicket> OverShift(string memo, decimal amount)
        {
            // Reloads with forceError true, so a failing step stops the handover before anything
            // is saved.
            await LoadShiftInfo(true);
            // LoadShiftInfo leaves _shift null when no open shift matches the store, worker and
            // terminal, so there is nothing to close.
            if (_shift == null)
            {
                throw new Exception("没有班次，无法交班");
            }
            // Uses the same filter as PosSalesSum but groups only by pay number. Summing the
            // per-group counts gives the total number of matching pay rows whatever the grouping,
            // so the result is comparable with _saleCount. Example: groups of 3 and 2 rows sum to
            // 5 either way.
            var saleSQL = @"select count(1) as quantity from pos_order_pay p left join pos_order r on p.orderId = r.id
                                        where r.orderStatus in (2, 4) and r.shiftId = @0 and r.orderSource != @1 group by p.no";
            var pays = await Query<ShiftOverTicketPay>(saleSQL, _shift.Id, (int)OrderSourceEnum.EcOrder);
            var saleCount = pays.Sum(x => x.Quantity);
            // A different total means pay rows were added or removed after the load that set
            // _saleCount, so the handover refuses to save figures that no longer match.
            if (saleCount != _saleCount)
            {
                throw new Exception("当前交班数据待更新，确认查询最新交班数据！");
            }
            // BuildTicket stamps ids and the ticket id onto the loaded pay rows and sets the
            // shift's status to 1 in memory. The returned list holds only the POS order,
            // small-change and gift-card rows, so those are the only pay rows inserted here.
            var (ticket, allShiftPay) = await BuildTicket(memo, amount);
            // The four writes are passed together in one ExecuteForTran call: the ticket, the pay
            // rows when there are any, the cash detail carrying the ticket id, and the shift
            // update that stores its new status and handover time.
            await ExecuteForTran(db =>
            {
                db.InsertOrReplace(ticket);
                if (allShiftPay != null && allShiftPay.Count > 0) db.InsertAll(allShiftPay, true);
                db.InsertOrReplace(_cashDetail);
                db.Update(_shift);
            });
            // The logged amount is ticket.ShiftAmount, the system total gathered while loading,
            // not the amount argument typed by the worker.
            var value = string.Format(@"门店:{0},[{1}]执行了[交班]操作,交班金额为[{2}]", BusinessConsts.Store.Name, BusinessConsts.Worker.Name, ticket.ShiftAmount);
            LogBusiness.Instance.Write(LogAction.Insert, ModuleKeyCode.销售下单, value, "", "", ticket.ShiftAmount);
            // After the handover the stored login record keeps the worker number, or the no-login
            // marker when no worker is set. Its login time is cleared and the current time is
            // stored as the logout time.
            var loginParam = new SystemLoginParam();
            loginParam.WorkerNo = BusinessConsts.Worker == null ? BusinessConsts.NOLOGIN : BusinessConsts.Worker.No;
            loginParam.LoginTime = null;
            loginParam.OutTime = DateTimeUtil.GetNowFormat();
            await BusinessDataCache.Cache.SaveConfig("business", "system_param", JsonUtils.Serialize(loginParam));
            return ticket;
        }
        /// <summary>
        /// 构建交班单据
        /// </summary>
        /// <param name="memo"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public async Task<(ShiftOverTicket, List<ShiftOverTicketPay>)> BuildTicket(string memo, decimal amount)
        {
            // Both values are taken once, so the ticket, every pay row and the cash detail share
            // the same timestamp; data keeps only the date part.
            var now = DateTimeUtil.GetNowFormat();
            var data = DateTimeUtil.GetNowFormat("yyyy-MM-dd");
            var ticket = new ShiftOverTicket();
            // The ticket id is generated first because every pay row and the cash detail below
            // copy it as their TicketId.
            ticket.Id = SnowFlakeUtil.GetId().ToString();
            ticket.TenantId = BusinessDataCache.Cache.Authc.TenantId;
            var No = await OrderBusiness.Instance.GenerateShiftNo();
            ticket.No = No;
            // Reads _shift here and _shiftOverValues and _cashDetail below, so LoadShiftInfo must
            // have run and found a shift. With _shift null, this line throws.
            ticket.StoreId = _shift.StoreId;
            ticket.StoreNo = _shift.StoreNo;
            ticket.StoreName = BusinessConsts.Store.Name;
            ticket.WorkId = _shift.WorkerId;
            ticket.WorkNo = _shift.WorkerNo;
            ticket.WorkName = _shift.WorkerName;
            ticket.ShiftId = _shift.Id;
            ticket.ShiftNo = _shift.No;
            ticket.ShiftName = _shift.Name;
            ticket.DatetimeBegin = _shift.StartTime;
            ticket.FirstDealTime = _shift.FirstDealTime;
            ticket.EndDealTime = _shift.EndDealTime;
            ticket.DatetimeShift = now;
            ticket.DateShift = data;
            ticket.AcceptWorkerNo = BusinessConsts.Worker.No;
            ticket.PosNo = _shift.PosNo;
            ticket.Memo = memo;
            // ShiftAmount is the system total summed across the sources in LoadShiftInfo and does
            // not depend on the amount argument.
            ticket.ShiftAmount = _amount;
            ticket.Imprest = _shift.Imprest;
            ticket.ShiftBlindFlag = _shiftBlindFlag ? 1 : 0;
            // The entered amount is rounded to two places and used only in blind mode. Example: an
            // entry of 100.456 with TotalCash 98.2 gives HandsMoney 100.46 and DiffMoney 2.26.
            // With blind mode off, both are 0 whatever was entered.
            var _Amount = DecimalUtils.ToRound(amount, 2);
            ticket.HandsMoney = _shiftBlindFlag ? _Amount : 0;
            var diffAmount = ticket.HandsMoney - DecimalUtils.ToRound(_cashDetail.TotalCash, 2);
            ticket.DiffMoney = _shiftBlindFlag ? DecimalUtils.ToRound(diffAmount, 2) : 0;
            ticket.DeviceIp = AndroidHelper.GetIPAddress();
            ticket.DeviceMac = AndroidHelper.GetMacAddress();
            ticket.DeviceName = AndroidHelper.GetDeviceName();
            ticket.UploadStatus = UploadStatusEnum.NoUploaded;
            ticket.CreateDate = now;
            ticket.CreateUser = BusinessConsts.Worker.No;
            // The enable flags are copied from the configuration read in LoadShiftInfo, which
            // falls back to fixed defaults when deserializing the stored option gives null.
            ticket.SaleProductPayEnable = _shiftOverValues.SaleProductPayEnable;
            ticket.ProductCategoryPayEnable = _shiftOverValues.ProductCategoryPayEnable;
            ticket.SaleStylePayEnable = _shiftOverValues.SaleStylePayEnable;
            ticket.LinePayEnable = _shiftOverValues.LinePayEnable;
            ticket.CardPayEnable = _shiftOverValues.CardPayEnable;
            ticket.SmallChangeAmountEnable = _shiftOverValues.SmallChangeAmountEnable;
            ticket.OrderDiscountPayEnable = _shiftOverValues.OrderDiscountPayEnable;

            // Collects only the rows that will be inserted as pay records. The other pay lists are
            // attached to the ticket below but are not added here.
            List<ShiftOverTicketPay> tickPay = new List<ShiftOverTicketPay>();
            if (_orderPayList != null && _orderPayList.Count > 0)
            {
                //poss_order_pay
                foreach (var item in _orderPayList)
                {
                    // Each row gets a fresh id on every build, so building twice from the same
                    // load gives the rows new ids. The business type distinguishes the three
                    // groups that end up in the same insert list.
                    item.BusinessType = (int)OrderSourceEnum.PosOrder;
                    item.Id = SnowFlakeUtil.GetId().ToString();
                    item.TenantId = BusinessConsts.Store.TenantId;
                    item.TicketId = ticket.Id;
                    item.ShiftId = ticket.ShiftId;
                    item.ShiftNo = ticket.ShiftNo;
                    item.ShiftName = ticket.ShiftName;
                    item.StoreId = ticket.StoreId;
                    item.StoreNo = ticket.StoreNo;
                    item.StoreName = ticket.StoreName;
                    item.CreateDate = now;
                    item.CreateUser = BusinessConsts.Worker.No;
                }
                tickPay.AddRange(_orderPayList);
            }
            // This list is non-empty only when the deposit sum was positive, as filtered in
            // SmallChangeAmountSum.
            if (_smallChangeAmountList != null && _smallChangeAmountList.Count > 0)
            {
                //零钱
                foreach (var item in _smallChangeAmountList)
                {
                    item.BusinessType = (int)OrderSourceEnum.SmallChangeOrder;
                    item.Id = SnowFlakeUtil.GetId().ToString();
                    item.TenantId = BusinessConsts.Store.TenantId;
                    item.TicketId = ticket.Id;
                    item.ShiftId = ticket.ShiftId;
                    item.ShiftNo = ticket.ShiftNo;
                    item.ShiftName = ticket.ShiftName;
                    item.StoreId = ticket.StoreId;
                    item.StoreNo = ticket.StoreNo;
                    item.StoreName = ticket.StoreName;
                    item.CreateDate = now;
                    item.CreateUser = BusinessConsts.Worker.No;
                }
                tickPay.AddRange(_smallChangeAmountList);
            }
            // Gift-card sale rows are stamped the same way and tagged with their own business
            // type.
            if (_giftCardSaleList != null && _giftCardSaleList.Count > 0)
            {
                //poss_gift_card_sale_order
                foreach (var item in _giftCardSaleList)
                {
                    item.BusinessType = (int)OrderSourceEnum.GiftCardSaleOrder;
                    item.Id = SnowFlakeUtil.GetId().ToString();
                    item.TenantId = BusinessConsts.Store.TenantId;
                    item.TicketId = ticket.Id;
                    item.ShiftId = ticket.ShiftId;
                    item.ShiftNo = ticket.ShiftNo;
                    item.ShiftName = ticket.ShiftName;
                    item.StoreId = ticket.StoreId;
                    item.StoreNo = ticket.StoreNo;
                    item.StoreName = ticket.StoreName;
                    item.CreateDate = now;
                    item.CreateUser = BusinessConsts.Worker.No;
                }
                tickPay.AddRange(_giftCardSaleList);
            }
            // The cash detail already has its id from LoadShiftInfo; here it only receives the
            // ticket, shift and store references before being attached to the ticket and inserted
            // by OverShift.
            _cashDetail.TenantId = BusinessConsts.Store.TenantId;
            _cashDetail.TicketId = ticket.Id;
            _cashDetail.ShiftId = ticket.ShiftId;
            _cashDetail.ShiftNo = ticket.ShiftNo;
            _cashDetail.ShiftName = ticket.ShiftName;
            _cashDetail.StoreId = ticket.StoreId;
            _cashDetail.StoreNo = ticket.StoreNo;
            _cashDetail.StoreName = ticket.StoreName;
            _cashDetail.CreateDate = now;
            _cashDetail.CreateUser = BusinessConsts.Worker.No;
            ticket.TicketCash = _cashDetail;
            // Pays gets the merged list with one row per pay number. POSPays gets _orderPayList,
            // which has one row per pay number and order status: the same row objects stamped
            // above.
            ticket.Pays = _shiftPayList;
            ticket.POSPays = _orderPayList; //poss_order_pay
            ticket.TakeoutPays = _takeoutPayList;
            ticket.CardPays = _cardPayList;
            ticket.PlusPays = _plusPayList;
            ticket.TimeRechargePays = _timeRechargeList;
            ticket.GiftCardPays = _giftCardSaleList;
            ticket.SaleProductPays = _saleProductList;
            ticket.ProductCategoryPays = _productCategoryList;
            ticket.SaleStylePays = _saleStyleList;
            ticket.OrderDiscountPays = _orderDiscountList;
            ticket.SmallChangeAmounts = _smallChangeAmountList;
            // These changes to the loaded shift are what OverShift persists with db.Update. Status
            // 1 takes the shift out of the status 0 search used by LoadShiftInfo and
            // BuilderShiftLog, so the next BuilderShiftLog call creates a new shift.
            _shift.ShiftTime = now;
            _shift.AcceptWorkerNo = BusinessConsts.Worker.No;
            _shift.Status = 1;
            ticket.SalePays = this.PayList; //销售
            ticket.RefundPays = this.ReturnPayList; //退货
            return (ticket, tickPay);
        }

        /// <summary>
        /// 获取交班相关的数据
        /// </summary>
        public async Task<ShiftOverDataVModel> GetShiftOverData()
        {
            // Loads with forceError true, so a failing summary query reaches the caller instead of
            // returning partial figures. With no open shift, Shift is null and ShiftPays is the
            // empty list created by the reset.
            await LoadShiftInfo(true);
            return new ShiftOverDataVModel()
            {
                Shift = this.Shift,
                ShiftPays = this.ShiftPayList
            };
        }
        /// <summary>
        /// 加载班次相关的信息
        /// </summary>
        private async Task LoadShiftInfo(bool forceError = false)
        {
            // The whole load runs inside an awaited thread-pool task, so the caller still waits
            // for completion and, when forceError is set, receives the exception.
            await Task.Run(async () =>
            {
                LogUtil.Info("进入交班数据读取");
                //获取交班配置参数
                var opt = BusinessDataCache.Cache.GlobalConfigStringValue("shiftover_option_parameter");
                // A null result from deserializing the stored option is replaced by defaults
                // below: line pays, card pays and small change enabled; products, categories, sale
                // styles and discounts disabled.
                _shiftOverValues = JsonUtils.Deserialize<ShiftOverTicket>(opt);
                if (_shiftOverValues == null)
                {
                    _shiftOverValues = new ShiftOverTicket();
                    _shiftOverValues.SaleProductPayEnable = false;
                    _shiftOverValues.ProductCategoryPayEnable = false;
                    _shiftOverValues.SaleStylePayEnable = false;
                    _shiftOverValues.LinePayEnable = true;
                    _shiftOverValues.CardPayEnable = true;
                    _shiftOverValues.OrderDiscountPayEnable = false;
                    _shiftOverValues.SmallChangeAmountEnable = true;
                }
                //交班汇总
                _cashDetail = new ShiftOverTicketCash();
                // Every load starts from a fresh cash detail with a new id and resets the shared
                // lists and totals, because each summary method below adds to them. Without the
                // reset, a second load would double every total.
                _cashDetail.Id = SnowFlakeUtil.GetId().ToString();
                _orderPayList = null;
                PayList.Clear();
                ReturnPayList.Clear();
                // _shift is cleared before querying so that, if the query throws and forceError is
                // false, callers see no shift rather than the previous one.
                _shift = null;
                _amount = 0;
                _shiftPayList = new List<ShiftOverTicketPay>();//交班支付汇总
                LogUtil.Info("准备读取交班数据");
                try
                {
                    var db = GetDb();
                    // Status 0 marks an open shift; BuilderShiftLog uses the same store, worker
                    // and terminal filter and creates the row when none exists. Only the first
                    // match is used.
                    var shiftArr = await db.QueryAsync<ShiftLog>(@"SELECT * FROM pos_shift_log where status = 0 and storeId = @0 and workerId = @1 and posNo = @2",
                                             BusinessDataCache.Cache.Authc.StoreId,
                                             BusinessConsts.Worker.Id,
                                             BusinessDataCache.Cache.Authc.PosNo);
                    _shift = shiftArr?.FirstOrDefault();
                    if (_shift != null)
                    {
                        var shiftId = _shift.Id;
                        //查询当前班次里面的第一笔订单
                        var firstOrderArr = await db.QueryAsync<OrderObject>(@"SELECT * FROM pos_order where shiftId = @0 order by finishDate LIMIT 1", shiftId);
                        var firstOrder = firstOrderArr?.FirstOrDefault();
                        //查询当前班次里面的最后一笔订单
                        var lastOrderArr = await db.QueryAsync<OrderObject>(@"SELECT * FROM pos_order where shiftId = @0 order by finishDate desc LIMIT 1", shiftId);
                        var lastOrder = lastOrderArr?.FirstOrDefault();
                        if (firstOrder != null)
                        {
                            _shift.FirstDealTime = firstOrder.FinishDate;
                        }
                        if (lastOrder != null)
                        {
                            _shift.EndDealTime = lastOrder.FinishDate;
                        }
                   

                        // The opening imprest is counted as starting cash, so TotalCash begins at
                        // it before the summaries add their cash parts.
                        _cashDetail.Imprest = _shift.Imprest;
                        _cashDetail.ConsumeCash += _shift.Imprest;
                        _cashDetail.TotalCash += _shift.Imprest;

                        //第一步：默认统计
                        await PosSalesSum(shiftId); //销售汇总
                        await CardAmountDestorySum(shiftId);  //销毁汇总 
                        await TakeoutSalesSum(shiftId); //微店销售汇总
                        await SmallChangeAmountSum(shiftId); //会员零钱存入汇总
                        await CardRechargeSum(shiftId); //卡充值汇总
                        await PlusRechargeSum(shiftId); //PLUS充值汇总
                        await TimeRechargeSum(shiftId); //计次充值汇总
                        await GiftCardSaleSum(shiftId); //礼品卡销售汇总
                        // The last four summaries only fill display lists; they change neither
                        // _amount, TotalCash nor _shiftPayList.
                        await SaleProductSum(shiftId); //商品销售汇总
                        await ProductCategorySum(shiftId); //商品类别汇总
                        await SaleStyleSum(shiftId); //销售方式对账
                        await OrderDiscountSum(shiftId); //订单优惠汇总

                        //第二步：归类数据
                        //1，获取支付方式列表
                        List<ShiftOverTicketPay> payList = new List<ShiftOverTicketPay>();
                        // Merges rows from all sources by pay number. The first row of each number
                        // is deep-cloned as the target, so source rows keep their own values; then
                        // the quantities and amounts of all rows with that number are summed.
                        // Example: POS rows for pay A of 3 and 100 plus a card row for A of 1 and
                        // 50 give one A row of 4 and 150.
                        foreach (var pay in _shiftPayList)
                        {
                            var sameArr = payList.FindIndex(x => x.PayModeNo.Equals(pay.PayModeNo));
                            if (sameArr < 0) payList.Add(ObjectCopyUtil.DeepCloneByEmit(pay));
                        }
                        //2，统计
                        foreach (var target in payList)
                        {
                            target.Quantity = _shiftPayList.FindAll(x => x.PayModeNo.Equals(target.PayModeNo)).Sum(g => g.Quantity);
                            target.Amount = _shiftPayList.FindAll(x => x.PayModeNo.Equals(target.PayModeNo)).Sum(g => g.Amount);
                        }
                        _shiftPayList = payList;
                        //订单支付
                        List<ShiftOverTicketPay> newOrderPay = new List<ShiftOverTicketPay>();
                        // _orderPayList holds one row per pay number and order status, so a pay
                        // number can appear twice; this loop keeps one clone per number.
                        foreach (var pay in _orderPayList)
                        {
                            var sameArr = newOrderPay.FindIndex(x => x.PayModeNo.Equals(pay.PayModeNo));
                            if (sameArr < 0) newOrderPay.Add(ObjectCopyUtil.DeepCloneByEmit(pay));
                        }
                        foreach (var target in newOrderPay)
                        {
                            // Each target yields three figures. Example: pay A with a row of 5 and
                            // 500 and a row of 1 and -40 gives a refund entry of 1 and -40, a sale
                            // entry of 5 and 500, and a total of 6 and 460. A row with amount 0
                            // counts only in the total.
                            var targetPay = ObjectCopyUtil.DeepCloneByEmit(target);
                            //第一步按退货
                            targetPay.Quantity = _orderPayList.FindAll(x => x.PayModeNo.Equals(target.PayModeNo) && x.Amount < 0).Sum(g => g.Quantity);
                            targetPay.Amount = _orderPayList.FindAll(x => x.PayModeNo.Equals(target.PayModeNo) && x.Amount < 0).Sum(g => g.Amount);
                            ReturnPayList.Add(targetPay);
                            //第二步按销售
                            targetPay = ObjectCopyUtil.DeepCloneByEmit(target);
                            targetPay.Quantity = _orderPayList.FindAll(x => x.PayModeNo.Equals(target.PayModeNo) && x.Amount > 0).Sum(g => g.Quantity);
                            targetPay.Amount = _orderPayList.FindAll(x => x.PayModeNo.Equals(target.PayModeNo) && x.Amount > 0).Sum(g => g.Amount);
                            PayList.Add(targetPay);
                            //第三步统计支付方式合计
                            target.Quantity = _orderPayList.FindAll(x => x.PayModeNo.Equals(target.PayModeNo)).Sum(g => g.Quantity);
                            target.Amount = _orderPayList.FindAll(x => x.PayModeNo.Equals(target.PayModeNo)).Sum(g => g.Amount);
                        }
                        // The per-number totals are published separately, and _orderPayList stays
                        // unmerged for BuildTicket.
                        OrderPayList_item = newOrderPay;
                    }
                    LogUtil.Info("交班数据读取完毕");
                }
                catch (Exception ex)
                {
                    // Without forceError a failed load is only logged and keeps whatever was
                    // gathered before the failure; both callers in this file pass true.
                    LogUtil.Error(ex, "统计交班数据异常");
                    if (forceError) throw;
                }
            });
        }
       
        /// <summary>
        /// Adds the shift's stored-value refunds as a negative pay row and subtracts them from the
        /// cash and system totals.
        /// </summary>
        private async Task CardAmountDestorySum(string shiftId)
        {
            try
            {
                // An aggregate without grouping returns one row even when nothing matches, so the
                // Quantity > 0 check below separates that empty row from real refunds.
                var sql = @"select sum(refundMoney) as amount, count(1) as quantity, payNo as PayModeNo, payName as PayModeName from pos_card_account_destory where status = 1 and shiftId = @0";
                var result = await Query<ShiftOverTicketPay>(sql, shiftId);
                _destory = result.FirstOrDefault();
                if (_destory != null && _destory.Quantity > 0)
                {
                    // The refund sum is negated and rounded to two places before it lowers the
                    // cash and system totals. Example: refunds of 20 and 10 give Quantity 2 and
                    // Amount -30, reducing TotalCash and _amount by 30.
                    _destory.Amount = OrderUtils.ToRound(0 - _destory.Amount, 2);
                    //获取门店储值余额退款
                    _cashDetail.CardCashRefund = _destory.Amount;
                    //计算总金额
                    _cashDetail.TotalCash += _destory.Amount;
                    //系统汇总金额
                    _amount += _destory.Amount;
                    // The negated row joins the pay rows, so the merge in LoadShiftInfo nets it
                    // against other rows with the same pay number.
                    _shiftPayList.Add(_destory);
                }

            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "交班统计储值卡现金退款异常");
                throw;

            }
        }
        /// <summary>
        /// Collects POS pay rows for orders in statuses 2 and 4 from every source except EcOrder,
        /// and the matching cash split. Returns null on success; failures are logged and rethrown,
        /// and no caller in this file reads the result.
        /// </summary>
        private async Task<Tuple<bool, string>> PosSalesSum(string shiftId)
        {
            var tips = "pos销售方式汇总";
            LogUtil.Info(tips + " ");
            Tuple<bool, string> result = null;
            try
            {
                decimal consumeCash = 0;
                decimal consumeCashRefund = 0;
                List<OrderObject> orderList = null;
                // Grouping by pay number and order status gives separate rows for each status of
                // one pay number; LoadShiftInfo later splits them by the sign of Amount.
                var saleSQL = @"select p.[no] as payModeNo, p.name as payModeName, sum(p.paidAmount) as amount, count(1) as quantity 
                                        from pos_order_pay p 
                                        left join pos_order r on p.orderId = r.id
                               where r.orderStatus in (2, 4) and r.shiftId = @0 and r.orderSource != @1 group by p.[no],r.[orderStatus]";

                _orderPayList = await Query<ShiftOverTicketPay>(saleSQL, shiftId, (int)OrderSourceEnum.EcOrder);
                // _saleCount is the total number of pay rows matched; OverShift compares it with a
                // fresh count before saving.
                _saleCount = _orderPayList.Sum(x => x.Quantity);
                // Restricted to pay number '01', one row per order status. The loop maps the
                // Finish row to sale cash and the Return row to refund cash, and ignores any other
                // status.
                var cashSQL = @"select r.[orderStatus], sum(p.paidAmount) as paidAmount 
                                        from pos_order_pay p 
                                        left join pos_order r on p.orderId = r.id
                                         where r.orderStatus in (2, 4) and r.shiftId = @0 and r.orderSource != @1 and p.no = '01' group by r.[orderStatus]";
                orderList = await Query<OrderObject>(cashSQL, shiftId, (int)OrderSourceEnum.EcOrder);
                if (_orderPayList != null && _orderPayList.Count > 0)
                {
                    decimal posAmount = _orderPayList.Sum(x => x.Amount);
                    _amount += posAmount;
                    _shiftPayList.AddRange(_orderPayList);
                }
                if (orderList != null && orderList.Count > 0)
                {
                    foreach (var order in orderList)
                    {
                        if (order.OrderStatus == OrderStatus.Finish) consumeCash = order.PaidAmount;
                        if (order.OrderStatus == OrderStatus.Return) consumeCashRefund = order.PaidAmount;
                    }
                }
                // Assigned rather than added, which is why this method runs before
                // TakeoutSalesSum. Refund cash is added to the total with its stored sign.
                // Example: a Finish row of 300 and a Return row of -20 add 280 to TotalCash.
                _cashDetail.ConsumeCash = consumeCash;
                _cashDetail.ConsumeCashRefund = consumeCashRefund;
                var cashTotals = consumeCash + consumeCashRefund;
                _cashDetail.TotalCash += cashTotals;
            }
            catch (Exception e)
            {
                LogUtil.Error(e, tips + "时发生异常");
                result = new Tuple<bool, string>(true, tips + "异常");
                throw;
            }
            return result;
        }

        /// <summary>
        /// 微店销售汇总
        /// </summary>
        /// <param name="shiftId"></param>
        /// <returns></returns>
        private async Task<Tuple<bool, string>> TakeoutSalesSum(string shiftId)
        {
            var tips = "微店销售方式汇总";
            LogUtil.Info(tips + " ");
            Tuple<bool, string> result = null;
            try
            {
                decimal consumeCash = 0;
                decimal consumeCashRefund = 0;
                List<OrderObject> orderList = null;
                var saleSQL = @"select p.[no] as payModeNo, p.name as payModeName, sum(p.paidAmount) as amount, count(1) as quantity 
                                        from pos_order_pay p 
                                        left join pos_order r on p.orderId = r.id
                                        where r.orderStatus in (2, 4) and r.shiftId = @0 and r.orderSource = @1 group by p.[no]";

                // Same shape as PosSalesSum but restricted to orderSource EcOrder, the source
                // PosSalesSum excludes, so each order is counted in exactly one of the two. Rows
                // are grouped by pay number only, and _saleCount is not touched.
                _takeoutPayList =
                       await Query<ShiftOverTicketPay>(saleSQL, shiftId, (int)OrderSourceEnum.EcOrder);

                var cashSQL = @"select r.[orderStatus], sum(p.paidAmount) as paidAmount 
                                        from pos_order_pay p 
                                        left join pos_order r on p.orderId = r.id
                                        where r.orderStatus in (2, 4) and r.shiftId = @0 and r.orderSource = @1  and p.no = '01'  group by r.[orderStatus]";
                orderList = await Query<OrderObject>(cashSQL, shiftId, (int)OrderSourceEnum.EcOrder);
                if (_takeoutPayList != null && _takeoutPayList.Count > 0)
                {
                    decimal posAmount = _takeoutPayList.Sum(x => x.Amount);
                    _amount += posAmount;
                    _shiftPayList.AddRange(_takeoutPayList);
                }
                if (orderList != null && orderList.Count > 0)
                {
                    foreach (var order in orderList)
                    {
                        if (order.OrderStatus == OrderStatus.Finish) consumeCash = order.PaidAmount;
                        if (order.OrderStatus == OrderStatus.Return) consumeCashRefund = order.PaidAmount;
                    }
                }
                // Added on top of the POS cash figures already assigned by PosSalesSum.
                _cashDetail.ConsumeCash += consumeCash;
                _cashDetail.ConsumeCashRefund += consumeCashRefund;
                var cashTotal = consumeCash + consumeCashRefund;
                _cashDetail.TotalCash += cashTotal;
            }
            catch (Exception e)
            {
                LogUtil.Error(e, tips + "时发生异常");
                result = new Tuple<bool, string>(true, tips + "异常");
                throw;
            }
            return result;
        }



        /// <summary>
        /// 会员零钱存入汇总
        /// </summary>
        /// <param name="shiftId"></param>
        /// <returns></returns>
        private async Task<Tuple<bool, string>> SmallChangeAmountSum(string shiftId)
        {
            var tips = "会员零钱存入汇总";
            LogUtil.Info(tips + " ");
            Tuple<bool, string> result = null;
            try
            {
                // Pay number and name are fixed literals, so deposits are reported under that pay
                // number. Only PosOrder orders with a positive small-change amount count.
                var saleSQL = "select '01' as payModeNo,";
                saleSQL += @"'人民币' as payModeName, sum(smallChangeAmount) as amount, count(1) as quantity 
                                        from pos_order where orderStatus in (2, 4) and shiftId = @0 and orderSource = @1 and smallChangeAmount > 0";
                var _smallChangeAmount =
                       await Query<ShiftOverTicketPay>(saleSQL, shiftId, (int)OrderSourceEnum.PosOrder);

                // The aggregate returns one row even when no order has a deposit. Keeping only
                // positive amounts leaves the list empty in that case, and BuildTicket then adds
                // no small-change row.
                _smallChangeAmountList = _smallChangeAmount.Where(o => o.Amount > 0).ToList();
                if (_smallChangeAmountList != null && _smallChangeAmountList.Any())
                {
                    // The deposit total is added to TotalCash but neither to _amount nor to
                    // _shiftPayList.
                    var smallChangeAmount = _smallChangeAmountList.FirstOrDefault().Amount;

                    //会员零钱存入金额
                    _cashDetail.SmallChangeAmount = smallChangeAmount;
                    //计算总金额
                    _cashDetail.TotalCash += smallChangeAmount;
                }

            }
            catch (Exception e)
            {
                LogUtil.Error(e, tips + "时发生异常");
                result = new Tuple<bool, string>(true, tips + "异常");
                throw;
            }
            return result;
        }

        /// <summary>
        /// 商品对账
        /// </summary>
        /// <param name="shiftId"></param>
        /// <returns></returns>
        private async Task<Tuple<bool, string>> SaleProductSum(string shiftId)
        {
            var tips = "商品对账";
            LogUtil.Info(tips + " ");
            Tuple<bool, string> result = null;
            try
            {
                // Only fills the display list; failures are logged and rethrown, and the tuple
                // stays null on success.
                _saleProductList = await QuerySaleProductSum(shiftId);
            }
            catch (Exception e)
            {
                LogUtil.Error(e, tips + "时发生异常");
                result = new Tuple<bool, string>(true, tips + "异常");
                throw;
            }
            return result;
        }

        /// <summary>
        /// 充值支付方式汇总
        /// </summary>
        /// <param name="shiftId"></param>
        /// <returns></returns>
        private async Task<Tuple<bool, string>> CardRechargeSum(string shiftId)
        {
            var tips = "充值支付方式汇总";
            Tuple<bool, string> paytotal = null;
            try
            {
                decimal recharegeCashAmount = 0;
                List<CardRechargeOrder> cashArr = null;
                // Only recharge orders with payStatus 1 or 2 and rechargeStatus '1' count. Rows
                // are grouped by pay number and added to both _amount and the shared pay rows.
                var sql = @"select p.[no] as payModeNo, p.name as payModeName, sum(p.paidAmount) as amount, count(1) as quantity 
                                        from pos_card_recharge_order_pay p 
                                        left join pos_card_recharge_order r on p.orderId = r.id
                                        where r.payStatus in (1, 2) and r.rechargeStatus = '1' and r.shiftId = @0 group by p.[no] ";
                _cardPayList = await Query<ShiftOverTicketPay>(sql, shiftId);
                var cashSql = @"select r.[payStatus], sum(p.paidAmount) as actualAmount 
                                        from pos_card_recharge_order_pay p 
                                        left join pos_card_recharge_order r on p.orderId = r.id
                                        where r.payStatus in (1, 2) and r.rechargeStatus = '1' and r.shiftId = @0 and p.no = '01'";
                // The cash query aggregates without grouping, so it returns a single row and the
                // loop adds one value.
                cashArr = await Query<CardRechargeOrder>(cashSql, shiftId);
                if (_cardPayList != null && _cardPayList.Count > 0)
                {
                    decimal posAmount = _cardPayList.Sum(x => x.Amount);
                    _amount += posAmount;
                    _shiftPayList.AddRange(_cardPayList);
                }
                if (cashArr != null && cashArr.Count > 0)
                {
                    foreach (var cash in cashArr)
                    {
                        recharegeCashAmount = recharegeCashAmount + cash.ActualAmount;
                    }
                }
                _cashDetail.CardRechargeCash = recharegeCashAmount;
                _cashDetail.TotalCash += recharegeCashAmount;
                // Success returns a tuple here instead of null; no caller in this file reads it.
                paytotal = new Tuple<bool, string>(true, "");
            }
            catch (Exception e)
            {
                LogUtil.Error(e, tips + "时发生异常");
                paytotal = new Tuple<bool, string>(true, tips + "异常");
                throw;
            }
            return paytotal;
        }

        /// <summary>
        /// plus会员购买汇总
        /// </summary>
        /// <param name="shiftId"></param>
        /// <returns></returns>
        private async Task<Tuple<bool, string>> PlusRechargeSum(string shiftId)
        {
            var tips = "plus会员购买汇总";
            Tuple<bool, string> paytotal = null;
            try
            {
                decimal recharegeCashAmount = 0;
                List<PlusMemberRechargeOrder> cashArr = null;
                var sql = @"select p.[no] as payModeNo, p.name as payModeName, sum(p.paidAmount) as amount, count(1) as quantity 
                                        from pos_member_plus_recharge_order_pay p 
                                        left join pos_member_plus_recharge_order r on p.orderId = r.id
                                        where r.paymentStatus in (1, 2) and r.orderStatus = '1' and r.shiftId = @0 group by p.[no] ";
                _plusPayList = await Query<ShiftOverTicketPay>(sql, shiftId);
                // This cash query does not aggregate, so it returns one row per '01' payment and
                // the loop sums them.
                var cashSql = @"select r.[paymentStatus], p.paidAmount 
                                        from pos_member_plus_recharge_order_pay p 
                                        left join pos_member_plus_recharge_order r on p.orderId = r.id
                                        where r.paymentStatus in (1, 2) and r.orderStatus = '1' and r.shiftId = @0 and p.no = '01'";
                cashArr = await Query<PlusMemberRechargeOrder>(cashSql, shiftId);
                if (_plusPayList != null && _plusPayList.Count > 0)
                {
                    decimal posAmount = _plusPayList.Sum(x => x.Amount);
                    _amount += posAmount;
                    _shiftPayList.AddRange(_plusPayList);
                }
                if (cashArr != null && cashArr.Count > 0)
                {
                    foreach (var cash in cashArr)
                    {
                        recharegeCashAmount = recharegeCashAmount + cash.PaidAmount;
                    }
                }
                // Plus cash counts toward TotalCash, while the full per-pay totals went into
                // _amount above.
                _cashDetail.PlusCashRecharge = recharegeCashAmount;
                _cashDetail.TotalCash += recharegeCashAmount;
                paytotal = new Tuple<bool, string>(true, "");
            }
            catch (Exception e)
            {
                LogUtil.Error(e, tips + "时发生异常");
                paytotal = new Tuple<bool, string>(true, tips + "异常");
                throw;
            }
            return paytotal;
        }

        /// <summary>
        /// 计次充值收款对账
        /// </summary>
        /// <param name="shiftId"></param>
        /// <returns></returns>
        private async Task<Tuple<bool, string>> TimeRechargeSum(string shiftId)
        {
            var tips = "计次充值收款对账";
            Tuple<bool, string> paytotal = null;
            decimal recharegeCashAmount = 0;
            List<MemberTimesRechargeOrder> cashArr = null;
            // The queries are built outside the try, so only the two Query calls and the summing
            // are covered by the log-and-rethrow.
            var sql = @"select p.[no] as payModeNo, p.name as payModeName, sum(p.paidAmount) as amount, count(1) as quantity 
                                        from pos_member_times_recharge_order_pay p 
                                        left join pos_member_times_recharge_order r on p.orderId = r.id
                                        where r.payStatus in (1, 2) and r.rechargeStatus = '1' and r.shiftId = @0 group by p.[no] ";
            // Aggregates without grouping like CardRechargeSum, so the loop below adds a single
            // value.
            var cashSql = @"select r.[payStatus], sum(p.paidAmount) as actualAmount 
                                        from pos_member_times_recharge_order_pay p 
                                        left join pos_member_times_recharge_order r on p.orderId = r.id
                                        where r.payStatus in (1, 2) and r.rechargeStatus = '1' and r.shiftId = @0 and p.no = '01'";
            try
            {
                _timeRechargeList = await Query<ShiftOverTicketPay>(sql, shiftId);
                cashArr = await Query<MemberTimesRechargeOrder>(cashSql, shiftId);
                if (_timeRechargeList != null && _timeRechargeList.Count > 0)
                {
                    decimal posAmount = _timeRechargeList.Sum(x => x.Amount);
                    _amount += posAmount;
                    _shiftPayList.AddRange(_timeRechargeList);
                }
                if (cashArr != null && cashArr.Count > 0)
                {
                    foreach (var cash in cashArr)
                    {
                        recharegeCashAmount = recharegeCashAmount + cash.ActualAmount;
                    }
                }
                _cashDetail.TimesCashRecharge = recharegeCashAmount;
                _cashDetail.TotalCash += recharegeCashAmount;
                paytotal = new Tuple<bool, string>(true, "");
            }
            catch (Exception e)
            {
                LogUtil.Error(e, tips + "时发生异常");
                paytotal = new Tuple<bool, string>(true, tips + "异常");
                throw;
            }
            return paytotal;

        }

        /// <summary>
        /// 礼品卡销售汇总
        /// </summary>
        /// <param name="shiftId"></param>
        /// <returns></returns>
        private async Task<Tuple<bool, string>> GiftCardSaleSum(string shiftId)
        {
            var tips = "礼品卡购买汇总";
            Tuple<bool, string> paytotal = null;
            try
            {
                decimal saleCashAmount = 0;
                List<GiftCardSaleOrder> cashArr = null;
                var sql = @"select p.[no] as payModeNo, p.name as payModeName, sum(p.paidAmount) as amount, count(1) as quantity 
                                        from pos_gift_card_sale_order_pay p 
                                        left join pos_gift_card_sale_order r on p.orderId = r.id
                                        where r.paymentStatus in (1, 2) and r.orderStatus = '1' and r.shiftId = @0 group by p.[no] ";
                _giftCardSaleList = await Query<ShiftOverTicketPay>(sql, shiftId);
                // Like PlusRechargeSum, one row per '01' payment; the loop sums them into the
                // gift-card cash.
                var cashSql = @"select r.[paymentStatus], p.paidAmount 
                                        from pos_gift_card_sale_order_pay p 
                                        left join pos_gift_card_sale_order r on p.orderId = r.id
                                        where r.paymentStatus in (1, 2) and r.orderStatus = '1' and r.shiftId = @0 and p.no = '01'";
                cashArr = await Query<GiftCardSaleOrder>(cashSql, shiftId);
                if (_giftCardSaleList != null && _giftCardSaleList.Count > 0)
                {
                    decimal posAmount = _giftCardSaleList.Sum(x => x.Amount);
                    _amount += posAmount;
                    // These rows are also the ones BuildTicket stamps and inserts as gift-card pay
                    // records.
                    _shiftPayList.AddRange(_giftCardSaleList);
                }
                if (cashArr != null && cashArr.Count > 0)
                {
                    foreach (var cash in cashArr)
                    {
                        saleCashAmount = saleCashAmount + cash.PaidAmount;
                    }
                }
                _cashDetail.GiftCardSaleCash = saleCashAmount;
                _cashDetail.TotalCash += saleCashAmount;
                paytotal = new Tuple<bool, string>(true, "");
            }
            catch (Exception e)
            {
                LogUtil.Error(e, tips + "时发生异常");
                paytotal = new Tuple<bool, string>(true, tips + "异常");
                throw;
            }
            return paytotal;
        }

        /// <summary>
        /// 获取销售产品统计信息
        /// </summary>
        private async Task<List<Dictionary<string, object>>> QuerySaleProductSum(string shiftId)
        {
            // Sums item quantity and receivable amount per product and spec for the shift, leaving
            // out items whose parent item in the same shift has productType 2 or 8, so those child
            // items get no rows of their own. A product sold in two specs yields two rows.
            var sql = @"SELECT oi.productId,r.id,oi.productType, oi.displayName, oi.salePrice as price, SUM(oi.quantity) AS quantity, SUM(oi.totalReceivableAmount) AS totalReceivableAmount
                                      from pos_order_item oi left join pos_order r on oi.orderId = r.id where shiftId = @0 AND oi.id not in (
                                      select oi2.id from pos_order_item oi1 
                                      inner join pos_order_item oi2 on oi1.id = oi2.parentId
                                      left join pos_order r1 on oi1.orderId = r1.id
                                      where oi1.productType in (2,8) and  r1.shiftId = @0 and r1.shiftId = @0
                                      )  group by oi.productId, oi.specId";
            // Columns map by position into the tuple. The non-aggregated columns (id, type, name,
            // price) come from one row of each group, as SQLite does for bare columns.
            var orderItems = await Query<(string productId,string id,string productType, string displayName, decimal price, decimal quantity, decimal totalReceivableAmount)>(sql, shiftId);
            // Each tuple becomes a dictionary with fixed keys, the shape stored in the ticket's
            // SaleProductPays.
            var sumSaleProducts = orderItems
                        .Select(t => new Dictionary<string, object>
                        {
                            { "productId", t.productId },
                            { "id", t.id },
                            { "productType", t.productType },
                            { "displayName", t.displayName },
                            { "price", t.price },
                            { "quantity", t.quantity },
                            { "totalReceivableAmount", t.totalReceivableAmount }
                        }).ToList();
            return sumSaleProducts;
        }

        /// <summary>
        /// 商品类别—大类对账
        /// </summary>
        /// <param name="shiftId"></param>
        /// <returns></returns>
        private async Task<Tuple<bool, string>> ProductCategorySum(string shiftId)
        {
            var tips = "类别—大类对账";
            LogUtil.Info(tips + " ");
            Tuple<bool, string> result = null;
            try
            {
                _productCategoryList = await QueryProductCategorySum(shiftId);
            }
            catch (Exception e)
            {
                LogUtil.Error(e, tips + "时发生异常");
                result = new Tuple<bool, string>(true, tips + "异常");
                throw;
            }
            return result;
        }

        /// <summary>
        /// 获取大类分类统计信息
        /// </summary>
        private async Task<List<Dictionary<string, object>>> QueryProductCategorySum(string shiftId)
        {
            // Groups items with rowType other than 3 by category and carries each category's path,
            // which the loop below uses to roll categories up to their top level.
            var sql = @"SELECT pc.name, oi.categoryid, pc.path, sum(oi.quantity) as quantity, sum(oi.totalReceivableAmount) as amount from pos_order_item oi left join pos_product_category pc on oi.categoryId = pc.Id 
                                          left join pos_order o on o.id = oi.orderId where oi.rowType <> 3 and o.shiftId = @0 group by pc.id";
            var paytotal = (await Query<(string name, string categoryid, string path, decimal quantity, decimal amount)>(sql, shiftId)).Select(t => new Dictionary<string, object>
            {
                { "name", t.name },
                { "categoryid", t.categoryid},
                { "path", t.path},
                { "quantity", t.quantity},
                { "amount", t.amount}
            }).ToList();

            Dictionary<string, Dictionary<string, object>> mapResult = new Dictionary<string, Dictionary<string, object>>();
            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
            List<ProductCategory> categories = BusinessDataCache.Cache.Catgories;
            // With no cached categories, the result is empty even when items were sold.
            if (paytotal != null && categories != null)
            {
                //大类,销售数量，销售金额 每个大类的统计
                foreach (var k in paytotal)
                {
                    // The first entry of the comma-separated path is the top category id. Example:
                    // path "10,25,31" gives "10". A null path gives an empty key, so all such rows
                    // are pooled together.
                    string bigTypeStr = (k["path"] ?? "").ToString().Split(',')[0];

                    // Later rows for the same top category add their quantity and amount to the
                    // first row's dictionary, parsed back through strings. Example: rows under top
                    // category 10 with quantities 2 and 3 end as one entry with 5.
                    if (mapResult.ContainsKey(bigTypeStr))
                    {
                        Dictionary<string, object> keyValues = mapResult[bigTypeStr];
                        foreach (var k1 in categories)
                        {
                            if(k1.Id == bigTypeStr) keyValues["name"] = k1.Name;
                        }
                        decimal quantity_sum = StringExtend.GetDecimal(keyValues["quantity"].ToString());
                        quantity_sum += StringExtend.GetDecimal(k["quantity"].ToString());
                        keyValues["quantity"] = quantity_sum;
                        decimal amount_sum = StringExtend.GetDecimal(keyValues["amount"].ToString());
                        amount_sum += StringExtend.GetDecimal(k["amount"].ToString());
                        keyValues["amount"] = amount_sum;
                    }
                    else
                    {
                        // The first row seen becomes the group's entry and keeps its own
                        // categoryid and path; only its name is replaced, and only when the top
                        // category is found in the cache.
                        foreach (var k1 in categories)
                        {
                            if(k1.Id == bigTypeStr) k["name"] = k1.Name;
                        }
                        mapResult.Add(bigTypeStr, k);
                    }
                }
            }
            if (mapResult != null)
            {
                foreach (var itemMap in mapResult)
                {
                    result.Add(itemMap.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// 商品销售方式对账
        /// </summary>
        /// <param name="shiftId"></param>
        /// <returns></returns>
        private async Task<Tuple<bool, string>> SaleStyleSum(string shiftId)
        {
            var tips = "商品销售方式对账";
            LogUtil.Info(tips + " ");
            Tuple<bool, string> result = null;
            try
            {
                _saleStyleList = await QuerySaleStyleSum(shiftId);
            }
            catch (Exception e)
            {
                LogUtil.Error(e, tips + "时发生异常");
                result = new Tuple<bool, string>(true, tips + "异常");
                throw;
            }
            return result;
        }

        /// <summary>
        /// 获取销售方式统计信息
        /// </summary>
        private async Task<List<Dictionary<string, object>>> QuerySaleStyleSum(string shiftId)
        {
            // Three separate totals. Status 4 order items without gift quantity are summed at
            // receivable amount; status 4 order items with gift quantity at their totalAmount;
            // whole status 2 orders at receivable amount, counted without distinct.
            var saleSQL = @"SELECT count(distinct o.Id) as quantity, sum(oi.totalReceivableAmount) as amount from pos_order o left join pos_order_item oi on o.id = oi.orderId where oi.giftQuantity = 0 and o.orderStatus = 4 and shiftId = @0";
            var promotionSQL = @"SELECT count(distinct o.Id) as quantity, sum(oi.totalAmount) as amount from pos_order o left join pos_order_item oi on o.id = oi.orderId where oi.giftQuantity > 0 and o.orderStatus = 4 and shiftId = @0";
            var refundSQL = @"SELECT count(o.Id) as quantity, sum(o.receivableAmount) as amount from pos_order o where o.orderStatus = 2 and shiftId = @0";
            (int quantity, decimal amount)? sale = (await Query<(int quantity, decimal amount)>(saleSQL, shiftId))?.FirstOrDefault();
            (int quantity, decimal amount)? promotion = (await Query<(int quantity, decimal amount)>(promotionSQL, shiftId))?.FirstOrDefault();
            (int quantity, decimal amount)? refund = (await Query<(int quantity, decimal amount)>(refundSQL, shiftId))?.FirstOrDefault();

            // Each entry is added only when its count is above zero, so the list holds zero to
            // three entries in the fixed order sale, gift, return.
            List<Dictionary<string, object>> querySaleStyleSum = new List<Dictionary<string, object>>();
            var _su = new Dictionary<string, object>();
            var _prom = new Dictionary<string, object>();
            var _refund = new Dictionary<string, object>();
            if (sale != null && sale.Value.quantity > 0)
            {
                _su["saleType"] = "商品销售";
                _su["quantity"] = sale.Value.quantity;
                _su["amount"] = sale.Value.amount;
                querySaleStyleSum.Add(_su);
            }
            if (promotion != null && promotion.Value.quantity > 0)
            {
                _prom["saleType"] = "商品赠送";
                _prom["quantity"] = promotion.Value.quantity;
                _prom["amount"] = promotion.Value.amount;
                querySaleStyleSum.Add(_prom);
            }
            if (refund != null && refund.Value.quantity > 0)
            {
                _refund["saleType"] = "商品退货";
                _refund["quantity"] = refund.Value.quantity;
                _refund["amount"] = refund.Value.amount;
                querySaleStyleSum.Add(_refund);
            }
            return querySaleStyleSum;
        }

        /// <summary>
        /// 订单优惠汇总
        /// </summary>
        /// <param name="shiftId"></param>
        /// <returns></returns>
        private async Task<Tuple<bool, string>> OrderDiscountSum(string shiftId)
        {
            var tips = "优惠汇总";
            LogUtil.Info(tips + " ");
            Tuple<bool, string> result = null;
            try
            {
                _orderDiscountList = await QueryOrderDiscountSum(shiftId);
            }
            catch (Exception e)
            {
                LogUtil.Error(e, tips + "时发生异常");
                result = new Tuple<bool, string>(true, tips + "异常");
                throw;
            }
            return result;
        }

        /// <summary>
        /// 获取优惠统计信息
        /// </summary>
        private async Task<List<Dictionary<string, object>>> QueryOrderDiscountSum(string shiftId)
        {
            // Groups item promotions by type. The quantity counts distinct orders, so an order
            // with two items under the same promotion type counts once.
            var sql = @"SELECT ip.promotionType as type, count(distinct o.Id) as quantity, sum(ip.discountAmount) as amount from pos_order_item_promotion ip 
                                          left join pos_order o on o.id = ip.orderId where o.shiftId = @0 group by ip.promotionType;";
            // The amount is read as a string and stored as such in the dictionary.
            var paytotal = (await Query<(string type, int quantity, string amount)>(sql, shiftId)).Select(t => new Dictionary<string, object>
            {
                { "type", t.type },
                { "quantity", t.quantity},
                { "amount", t.amount}
            }).ToList();
            return paytotal;
        }

        /// <summary>
        /// 构建交班日志记录
        /// </summary>
        /// <returns></returns>
        public async Task BuilderShiftLog()
        {
            // Reuses the open status 0 shift for this store, worker and terminal. Only when none
            // exists is a default one created with zero imprest.
            var auth = BusinessDataCache.Cache.Authc;
            var worker = BusinessConsts.Worker;
            var shift = await Get<ShiftLog>(x => x.Status == 0 && x.StoreId == auth.StoreId
                                && x.WorkerId == worker.Id && x.PosNo == auth.PosNo);
            if (shift == null)
            {

                shift = new ShiftLog();
                shift.Id = SnowFlakeUtil.GetId().ToString();
                shift.TenantId = auth.TenantId;
                shift.Status = 0;
                shift.StoreId = auth.StoreId;
                shift.StoreNo = auth.StoreNo;
                shift.WorkerId = worker.Id;
                shift.WorkerNo = worker.No;
                shift.WorkerName = worker.Name;
                shift.PlanId = string.Empty;
                shift.Name = "默认班次";
                // The shift number comes from GenerateBatchNo, which draws the next value of a
                // stored serial.
                shift.No = await GenerateBatchNo();
                shift.StartTime = DateTimeUtil.GetNowFormat();
                shift.PosNo = auth.PosNo;
                shift.Imprest = 0.00m;
                shift.CreateDate = DateTimeUtil.GetNowFormat();
                shift.CreateUser = worker.No;
                await Insert(shift);
                // IsNewShift is set only on creation; when an open shift is found, it is left as
                // it was.
                BusinessConsts.IsNewShift = true;
            }
            // Set on both paths, so after this call BusinessConsts.Shift always holds the open
            // shift.
            BusinessConsts.Shift = shift;
        }
        private async Task<string> GenerateBatchNo()
        {
            // Delegates to OrderBusiness.GenerateSerialNumber with the business/batch_no key and
            // returns its value formatted as a string.
            var no = await OrderBusiness.Instance.GenerateSerialNumber(4, "business", "batch_no");
            return string.Format("{0}", no);
        }
    }
}
