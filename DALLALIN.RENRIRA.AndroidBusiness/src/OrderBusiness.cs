/*
 * OrderBusiness is a singleton that supports the cashier order flow. It keeps a power-off copy of
 * the open order, both in memory and in one JSON file. It also picks online payment parameters
 * from the cached configuration, computes CalculateMaling differences, and builds new orders and
 * order items. The static LocalBackOrder and the powerOffOrders queue are shared state, and file
 * writes and deletes run on background tasks under powerOffOrderLock. At startup LoadLocalOrder
 * must run before LoadUnFinishedOrder can return a recovered order. After that,
 * WritePowerOffOrderFile replaces the copy and DeletePowerOffOrderFile clears it.
 */
using System.Collections.Concurrent;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.VModels;
using System.Transactions;
using System;

namespace DALLALIN.RENRIRA.AndroidBusiness;

public partial class OrderBusiness : BaseBusiness
{
    private bool? _canSendTotalAmountToGuestShow = null;

    /// <summary>
    /// Protected copy of the open order. WritePowerOffOrderFile sets it at once and sets it again
    /// to a deep clone after the file write. DeletePowerOffOrderFile sets it to null,
    /// LoadLocalOrder fills it from the file, and LoadUnFinishedOrder only reads it.
    /// </summary>
    private static OrderObject LocalBackOrder { get; set; }
    /// <summary>
    /// Serialises the background write and delete tasks, so a delete cannot run in the middle of a
    /// write to the same file.
    /// </summary>
    private static readonly object powerOffOrderLock = new object();
    /// <summary>
    /// Cleared before each enqueue, so a background task that dequeues later takes the newest order
    /// rather than an older one. A task that finds the queue empty returns without writing.
    /// </summary>
    private static readonly ConcurrentQueue<OrderObject> powerOffOrders = new ConcurrentQueue<OrderObject>();

    #region 单例
    /// <summary>
    /// Guards creation of the single instance only. It is not used for any other state.
    /// </summary>
    private static object _lock = new object();

    private OrderBusiness() { }

    private static OrderBusiness _instance = null;
    /// <summary>
    /// Double-checked locking. The outer null test avoids taking the lock once the instance exists.
    /// The inner test stops two threads that both passed the outer test from creating two
    /// instances.
    /// </summary>
    public static OrderBusiness Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new OrderBusiness();
                    }
                }
            }
            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// Updates the in-memory copy synchronously, then writes the file on a thread-pool task that is
    /// not awaited, so the method returns before the file exists. orderId is only used in the log
    /// text.
    /// </summary>
    public void WritePowerOffOrderFile(string orderId, OrderObject order)
    {
        LocalBackOrder = order;

        powerOffOrders.Clear();
        powerOffOrders.Enqueue(order);
        Task.Run(() =>
        {
            lock (powerOffOrderLock)
            {
                // When several calls come close together, the first task to get the lock writes
                // whatever order is queued at that moment. Later tasks may find the queue empty
                // and return.
                if (!powerOffOrders.TryDequeue(out var output)) return;

                var jsonStr = JsonUtils.Serialize(output);

                LogUtil.Info(string.Format("收银订单(断电保护)<{0}>准备写入文件系统", orderId));
                try
                {
                    var filePath = BusinessConsts.PowerOffOrderFileDataPath;
                    if (!Directory.Exists(filePath)) Directory.CreateDirectory(filePath);
                    // The file name is fixed, so each write overwrites the previous protected
                    // order. CheckLocalOrderExists reads this same path back at startup.
                    File.WriteAllText(Path.Combine(filePath, "protectPoweroffOrder"), jsonStr);
                }
                catch (Exception e)
                {
                    LogUtil.Error("收银订单(断电保护)写入文件系统异常" + e.Message);
                }
                finally
                {
                    // Runs even when the write failed. It replaces the in-memory reference with a
                    // deep clone of the order passed to this call, so later edits to the caller's
                    // object no longer show up through LocalBackOrder.
                    LocalBackOrder = order.DeepCloneByEmit();
                }
            }
        });
    }

    public void DeletePowerOffOrderFile(bool isCatchEx = true)
    { 
        // Memory is cleared synchronously, so LoadUnFinishedOrder returns null straight away. The
        // file itself is removed later on a task that is not awaited, and exceptions thrown inside
        // that task are not seen by the try below.
        var jobAction = new Action(() =>
        {
            powerOffOrders.Clear();
            LocalBackOrder = null;
            Task.Run(() =>
            {
                lock (powerOffOrderLock)
                {
                    var filePath = Path.Combine(BusinessConsts.PowerOffOrderFileDataPath, "protectPoweroffOrder");
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                        LogUtil.Info("从文件系统中删除收银订单(断电保护)");
                    }
                    // Cleared again under the lock, so any order queued before this task got the
                    // lock is dropped together with the file.
                    powerOffOrders.Clear();
                    LocalBackOrder = null;
                }
            });
        });

        // With isCatchEx false, exceptions from the synchronous part reach the caller. With true,
        // they are only logged.
        if (isCatchEx)
        {
            try
            {
                jobAction();
            }
            catch (Exception e)
            {
                LogUtil.Error("删除收银订单(断电保护)发生异常" + e.Message);
            }
        }
        else
        {
            jobAction();
        }
    } 

    /// <summary>
    /// 判断是否为已结账订单
    /// </summary>
    /// <param name="orderObject"></param>
    /// <returns></returns>
    private async Task<bool> OrderCheckOutEnable(OrderObject orderObject)
    {
        bool result = false;
        try
        {
            if (orderObject != null)
            {
                // Looks the order up by Id through the base Get. Finding a row means the order was
                // already saved, so the protected copy is out of date. Any exception is logged and
                // the result stays false, which keeps the file copy.
                var obj = await Get<OrderObject>(x => x.Id == orderObject.Id);
                if (obj != null)
                {
                    //存在,需要删除文件
                    result = true;
                }
            }
        }
        catch(Exception e)
        {
            LogUtil.Error($"判断保存的收银订单(断电保护)是否为已结账订单发生异常{e}");
        }

        return result;
    }

    public async static Task ChangeWeightContinueSwitch()
    {
        try
        {
            // Reads the current switch value and saves the opposite as "1" or "0" under the
            // "steelyard" group. For example, true is saved as "0". Errors are logged, not thrown.
            var Steelyardweightcontinue = BusinessDataCache.Cache.GlobalConfigBoolValue("enableWeightContinue");
            await BusinessDataCache.Cache.SaveConfig("steelyard", "enableWeightContinue", !Steelyardweightcontinue ? "1" : "0");
        }
        catch (Exception e)
        {
            LogUtil.Error(e, "开启或关闭连续开关发生异常");
        }
    }

    public bool WeightContinueSwitch()
    {
        // True only when both the SteelyardEnable and enableWeightContinue settings are on. If
        // either is off, the result is false.
        if (BusinessDataCache.Cache.GlobalConfigBoolValue("SteelyardEnable") && BusinessDataCache.Cache.GlobalConfigBoolValue("enableWeightContinue"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns a tuple of found flag, error message and parameter. payName is used only to build
    /// the error message, and an unknown sign is named with the default text.
    /// </summary>
    public Tuple<bool, string, PaymentParameter> GetPayParameter(PayParameterSignEnum sign, OnLinePayBusTypeEnum busType)
    {
        string payName = string.Empty;
        switch (sign)
        {
            case PayParameterSignEnum.alipay:
                payName = "支付宝";
                break;
            case PayParameterSignEnum.wxpay:
                payName = "微信";
                break;
            default:
                payName = "聚好付";
                break;
        }
        Tuple<bool, string, PaymentParameter> payParameter = null;
        PaymentParameter model = null;
        var paymentParameters = BusinessDataCache.Cache.PaymentParameters;
        var paymentGroupParameters = BusinessDataCache.Cache.PaymentGroupParameters;

        // The group parameters are used only for the four sales-related business types listed
        // here, and only when the group list is non-empty. Every other case goes to the per-store
        // list below.
        if (paymentGroupParameters!=null && paymentGroupParameters.Count>0 &&(busType==OnLinePayBusTypeEnum.销售 || busType == OnLinePayBusTypeEnum.销售取消 || busType == OnLinePayBusTypeEnum.销售退款 || busType == OnLinePayBusTypeEnum.销售退货))
        {
            // Only an entry with LocalFlag 0 and a matching Sign counts. Its fields are copied one
            // by one into a new PaymentParameter. Fields that are not listed, such as IsOem and
            // DeviceSns, are not copied.
            var tempData = paymentGroupParameters.FirstOrDefault(x => x.LocalFlag == 0 && x.Sign == sign.ToString());

            if (tempData!=null)
            {
                model = new PaymentParameter()
                {
                    Body = tempData.Body,
                    CertText = tempData.CertText,
                    Enabled = tempData.Enabled,
                    Id = tempData.Id,
                    LocalFlag = tempData.LocalFlag,
                    No = tempData.No,
                    Sign = tempData.Sign,
                    StoreId = tempData.StoreId,
                    TenantId = tempData.TenantId
                };
            }
            
            if (model != null)
            {
                payParameter = new Tuple<bool, string, PaymentParameter>(true, "", model);
            }
            else
            {
                payParameter = new Tuple<bool, string, PaymentParameter>(false, $"未配置{payName}支付参数", null);
            }
        }
        else
        {
            if (paymentParameters != null)
            {
                // First choice is an OEM entry for this sign whose DeviceSns includes this
                // device's serial. This is skipped when the serial is blank.
                string _deviceSn = AndroidHelper.GetDeviceSn();
                if (!_deviceSn.IsNullOrWhiteSpace())
                {
                    //指定设备
                    model = paymentParameters.FirstOrDefault(x => x.Sign == sign.ToString() && x.IsOem == 1 && !x.DeviceSns.IsNullOrWhiteSpace() && x.DeviceSns.Contains(_deviceSn));
                }
                    
                if (model == null)
                {
                    // If any non-OEM entry has LocalFlag 1, for any sign, only LocalFlag 1 entries
                    // are searched. For example, if only alipay has a LocalFlag 1 entry, a wxpay
                    // request returns "not configured" instead of falling back to a LocalFlag 0
                    // wxpay entry.
                    if (paymentParameters.Exists(x => x.LocalFlag == 1 && x.IsOem == 0))
                    {
                        //如果有优先优化1级子按钮线上支付参数，没有其他的支付覆盖
                        model = paymentParameters.FirstOrDefault(x => x.LocalFlag == 1 && x.Sign == sign.ToString() && x.IsOem == 0);
                    }
                    else
                    {
                        //二级公用参数
                        model = paymentParameters.FirstOrDefault(x => x.LocalFlag == 0 && x.Sign == sign.ToString() && x.IsOem == 0);
                    }
                }

                if (model != null)
                {
                    payParameter = new Tuple<bool, string, PaymentParameter>(true, "", model);
                }
                else
                {
                    payParameter = new Tuple<bool, string, PaymentParameter>(false, $"未配置{payName}支付参数", null);
                }
            }
            else
            {
                // With no cached parameter list at all, every sign and business type reports not
                // configured.
                payParameter = new Tuple<bool, string, PaymentParameter>(false, $"未配置{payName}支付参数", null);
            }
        }

       
        return payParameter;

    }

    public PayParameterVModel GetPayParameterVModel(PayParameterSignEnum sign,OnLinePayBusTypeEnum busType)
    {
        var parameter = GetPayParameter(sign, busType);
        // ThrowMsgExIF gets the negated found flag and the message, so a missing parameter stops
        // here before Body is read.
        ThrowMsgExIF(!parameter.Item1, parameter.Item2);

        // Body is parsed as a JSON object. Any of the four keys that is missing becomes an empty
        // string, and Check then validates the assembled model.
        Dictionary<string, object> paramiList = JsonUtils.Deserialize<Dictionary<string, object>>(parameter.Item3.Body);

        string channel = paramiList.ContainsKey("channel") ? paramiList["channel"].ToString() : "";
        string merchant_code = paramiList.ContainsKey("merchant_code") ? paramiList["merchant_code"].ToString() : "";
        string aes_secret = paramiList.ContainsKey("aes_secret") ? paramiList["aes_secret"].ToString() : "";
        string rsa_privatekey = paramiList.ContainsKey("rsa_privatekey") ? paramiList["rsa_privatekey"].ToString() : "";

        PayParameterVModel payParameterVModel = new PayParameterVModel() { Channel = channel, MerchantCode = merchant_code, AesSecret = aes_secret, RsaPrivatekey = rsa_privatekey };
        payParameterVModel.Check();
        return payParameterVModel;
    }

    /// <summary>
    /// 实时判断是否开启
    /// </summary>
    /// <param name="amount"></param>
    /// <param name="_rule"></param>
    /// <param name="enalble"></param>
    /// <returns></returns>
    public decimal CalculateMaling(decimal amount,string _rule= "malingRule",string enalble= "malingEnable")
    {
        decimal result =0;
        // Returns 0 when the switch setting is off or the rule string is empty. The default key
        // names can be replaced, so another pair of settings can drive the same calculation.
        if (BusinessDataCache.Cache.GlobalConfigBoolValue(enalble))
        {
            var _malingRule = BusinessDataCache.Cache.GetConfigStringValue(_rule);
            if (!string.IsNullOrEmpty(_malingRule))
            {
                MalingEnums malingRule;
                // The TryParse result is ignored. An unparsable rule leaves the enum's default
                // value, and that value is then calculated with.
                Enum.TryParse(_malingRule,out malingRule);
                result = CalculateMaling(malingRule, amount);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns amount minus the target value. A positive result lowers the amount and a negative
    /// one raises it. A rule that matches no case returns amount itself.
    /// </summary>
    public static decimal CalculateMaling(MalingEnums malingRule, decimal amount)
    {
        decimal result = amount;
        switch (malingRule)
        {
            case MalingEnums.精确到角:
                // Rounds to whole units, with midpoints going away from zero. For example, 12.5
                // gives 12.5 − 13 = −0.5, and 12.4 gives 0.4.
                result = amount - Math.Round(amount, 0, MidpointRounding.AwayFromZero);
                break;
            case MalingEnums.角以下直接去掉:
                // Drops the fraction. For example, 12.75 gives 0.75.
                result = amount - Math.Floor(amount);
                break;
            case MalingEnums.角以下直接进入与五角:
                // Rounds up to the next whole unit whenever there is any fraction. For example,
                // 12.3 gives 12.3 − 13 = −0.7, and 12.0 gives 0.
                result = Math.Floor(amount);
                if (amount > result) result += 1;
                result = amount - result;
                break;
            case MalingEnums.精确到分:
                // Rounds to one decimal, with midpoints going away from zero. For example, 12.35
                // gives 12.35 − 12.4 = −0.05.
                result = amount - Math.Round(amount, 1, MidpointRounding.AwayFromZero);
                break;
            case MalingEnums.分以下直接去掉:
                // Truncates to one decimal. For example, 12.37 gives 12.37 − 12.3 = 0.07.
                result = amount - Math.Floor(amount * 10) / 10;
                break;
            case MalingEnums.分以下直接进一:
                // Rounds up to one decimal whenever anything is left below it. For example, 12.31
                // gives 12.31 − 12.4 = −0.09.
                result = Math.Floor(amount * 10) / 10;
                if (amount > result) result += (decimal)0.1;
                result = amount - result;
                break;
            case MalingEnums.角5分3456抹掉:
                result = Math.Floor(amount);
                // A fraction of at least 0.05 keeps .05. For example, 12.08 gives 12.08 − 12.05 =
                // 0.03. A smaller fraction drops to the whole unit, so 12.03 gives 0.03.
                if (amount - result >= (decimal)0.05)
                {
                    result = amount - (result + (decimal)0.05);
                }
                else
                {
                    result = amount - result; 
                }
                break;
            case MalingEnums.角5分89抹掉:
                result = Math.Floor(amount);
                // A fraction above 0.05 rounds up to the next unit. For example, 12.08 gives 12.08
                // − 13 = −0.92. A fraction from above 0 up to 0.05 goes to .05, so 12.03 gives
                // −0.02.
                if (amount - result > (decimal)0.05)
                {
                    result = amount - (result + 1);
                }
                else
                {
                    // Whole amounts, zero included, return 0 here, so they are not pushed up to
                    // .05.
                    if (amount == (decimal)0 || (amount - result) == (decimal)0)
                    {
                        return 0;
                    }
                    result = amount - (result + (decimal)0.05);
                }
                break;
            case MalingEnums.整数元五元进一:
                result = Math.Floor(amount);
                // Floors to a multiple of 5 and keeps the decimals in the difference. For example,
                // 23.4 floors to 23 and then to 20, so the result is 3.4.
                if (result % 5 != 0) result -= result % 5;
                result = amount - result;
                break;
            case MalingEnums.整数元十元进一:
                result = Math.Floor(amount);
                // Same as above with 10. For example, 23.4 gives 23.4 − 20 = 3.4.
                if (result % 10 != 0) result -= result % 10;
                result = amount - result;
                break;
            case MalingEnums.整数元百元进一:
                result = Math.Floor(amount);
                // Same as above with 100. For example, 123.4 gives 123.4 − 100 = 23.4.
                if (result % 100 != 0) result -= result % 100;
                result = amount - result;
                break;
        }

        return result;
    }

    /// <summary>
    /// 生成快速盘点订单项
    /// </summary>
    /// <param name="orderObject"></param>
    /// <param name="product"></param>
    /// <param name="newMaster"></param>
    /// <returns></returns>
    public Tuple<bool, string, List<OrderItem>> GenerateQuickInventoryOrderItem(OrderObject orderObject, ProductExt product,OrderItem newMaster)
    {
        bool success = false;
        string msg = string.Empty;
        List<OrderItem> orderItems = new List<OrderItem>();
        // Builds one item per spec of the product, each cloned from newMaster. If the product has
        // no specs, the list is empty, success is false and the message is empty.
        int orderNo = newMaster.OrderNo;
        try
        {
            if (product.SpecList != null && product.SpecList.Count>0)
            {
                //加入规格
                foreach (var spec in product.SpecList)
                {
                    OrderItem orderItem = newMaster.DeepCloneByEmit();

                    orderItem.SpecId = spec.Id;
                    orderItem.SpecName = spec.Specification;
                    orderItem.SalePrice = spec.SalePrice;
                    orderItem.Price = spec.SalePrice;
                    orderItem.OrderNo = orderNo;
                    // With a single spec, the clone keeps the master's Id and is grouped by it.
                    orderItem.Group = orderItem.Id;
                    // With several specs, each clone gets a new Id and is grouped by its spec Id.
                    // orderNo is raised after being assigned, so the first spec keeps the master's
                    // OrderNo and the next one gets +1.
                    if (product.SpecList.Count > 1)
                    {
                        //2规格
                        orderNo++;
                        orderItem.Id = SnowFlakeUtil.GetId().ToString();
                        orderItem.Group = orderItem.SpecId;
                    }
                    orderItem.SuitId = "";
                    orderItem.SuitAddPrice = 0;
                    orderItem.SuitQuantity = 0;
                    orderItem.SuitAmount = 0;
                    orderItem.RowType = OrderRowType.天然销售行;
                    orderItem.DiscountAmount = 0;
                    orderItem.Underline = 1;
                    orderItem.Flavor = 0;
                    orderItem.ParentId = "";  //不属于任何配方
                    orderItem.Scheme = ""; //不属于任何配方
                    orderItem.FlavorAmount = 0;
                    orderItem.FlavorDiscountAmount = 0;
                    orderItem.FlavorReceivableAmount = 0;
                    orderItem.FlavorNames = "";
                    // All quantities and the suit, flavor and discount values are reset, so the
                    // item starts empty.
                    orderItem.Quantity = 0;
                    orderItem.RefundQuantity = 0;
                    orderItem.GiftQuantity = 0;
                    orderItem.GiftReason = string.Empty;

                    orderItems.Add(orderItem);
                    success = true;
                    msg = "执行成功";
                }
            }
        }
        catch(Exception e)
        {
            // Items added before the exception stay in the returned list, even though success is
            // false.
            success = false;
            msg = "单品点单处理发生异常";
            LogUtil.Error(e, msg);
        }

        return new Tuple<bool, string, List<OrderItem>>(success, msg, orderItems);
    }

    public OrderItem NewOrderItem(OrderObject orderObject,ProductExt product, OrderItemJoinType joinType)
    {
        // Builds a sales row from the product's prices and attributes with quantity 1. It does not
        // add the row to orderObject.Items; the caller has to do that.
        OrderItem orderItem = new OrderItem(BusinessDataCache.Cache.GetLineSalesSetting("pos_show_product_spec"))
        {
            Id = SnowFlakeUtil.GetId().ToString(),
            TenantId = BusinessDataCache.Cache.Authc.TenantId,
            OrderId = orderObject.Id,
            TradeNo = orderObject.TradeNo,
        };
        // The row number comes after the current item count. For example, 3 existing items give
        // OrderNo 4, and a null Items gives 1.
        orderItem.OrderNo = (orderObject.Items!=null? orderObject.Items.Count + 1 :1);
        orderItem.SalePrice = product.SalePrice;
        orderItem.MinPrice = product.MinPrice;
        orderItem.VipPrice = product.VipPrice;
        orderItem.VipPrice2 = product.VipPrice2;
        orderItem.VipPrice3 = product.VipPrice3;
        orderItem.VipPrice4 = product.VipPrice4;
        orderItem.VipPrice5 = product.VipPrice5;
        orderItem.BatchPrice = product.BatchPrice;
        orderItem.OtherPrice = product.OtherPrice;
        orderItem.PurPrice = product.PurPrice;
        // Price and DiscountPrice both start at the product's SalePrice.
        orderItem.Price = product.SalePrice;
        orderItem.DiscountPrice = orderItem.Price;
        orderItem.PurchaseSpec = product.PurchaseSpec;
        orderItem.ProductId = product.Id;
        orderItem.BarCode = product.BarCode;
        orderItem.SubNo = product.SubNo;
        orderItem.ProductName = product.Name;
        orderItem.ShortName = product.ShortName;
        orderItem.SpecId = product.SpecId;
        orderItem.SpecName = product.SpecName;
        orderItem.CategoryId = product.CategoryId;
        orderItem.CategoryNo = product.CategoryNo;
        orderItem.CategoryName = product.CategoryName;
        orderItem.ProductUnitId = product.UnitId;
        orderItem.ProductUnitName = product.UnitName;
        orderItem.BrandId = product.BrandId;
        orderItem.BrandName = product.BrandName;
        orderItem.SupplierId = product.SupplierId;
        orderItem.SupplierName = product.SupplierName;
        orderItem.ProductType = product.Type;
        orderItem.ForeDiscount = product.ForeDiscount;
        orderItem.ForeBargain = product.ForeBargain;
        orderItem.WeightFlag = product.WeightFlag;
        orderItem.WeightWay = product.WeightWay;
        orderItem.PointFlag = product.PointFlag;
        orderItem.PointValue = product.PointValue;
        orderItem.LabelPrintFlag = product.LabelPrintFlag;
        orderItem.ForeGift = product.ForeGift;
        orderItem.StockFlag = product.StockFlag;
        orderItem.BatchStockFlag = product.BatchStockFlag;
        orderItem.PromotionFlag = product.PromotionFlag;
        orderItem.PurchaseTax = product.PurchaseTax;
        orderItem.ManagerType = product.ManagerType;
        orderItem.SaleTax = product.SaleTax;
        orderItem.LyRate = product.LyRate;
        
        orderItem.CreateUser = BusinessConsts.Worker.Name;
        orderItem.CreateDate = DateTimeUtil.GetNowFormat();
        orderItem.RowType = OrderRowType.天然销售行;
        orderItem.PosNo = BusinessDataCache.Cache.Authc.PosNo;
        orderItem.CashierAction = orderObject.CashierAction; 
        orderItem.Promotions = new List<PromotionItem>();
        orderItem.Flavors = new List<FlavorItem>();
        orderItem.ItemPayList = new List<OrderItemPay>();
        orderItem.JoinType = joinType;
        orderItem.ProductExt = product;
        orderItem.Quantity = 1;
        return orderItem;
    }

    public OrderObject NewOrderObject()
    {
        OrderObject orderObject = new OrderObject();
        return OrderObjectSetValue(orderObject);
    }

    public OrderObject LoadUnFinishedOrder()
    {
        try
        {
            // Returns only the in-memory copy and does not read the file. Before LoadLocalOrder or
            // WritePowerOffOrderFile has run, this is null.
            return LocalBackOrder;
        }
        catch(Exception e)
        {
            LogUtil.Error($"加载收银订单(断电保护)发生异常:{e}");
        }
        return null;
    }

    public async Task LoadLocalOrder()
    {
        // Replaces the in-memory copy with what the file holds. It becomes null when there is no
        // file or the order was already saved. Read or parse errors reach the caller.
        LocalBackOrder = await CheckLocalOrderExists();
    }

    private async Task<OrderObject> CheckLocalOrderExists()
    {
        var filePath = Path.Combine(BusinessConsts.PowerOffOrderFileDataPath, "protectPoweroffOrder");
        if (File.Exists(filePath))
        {
            var json = await File.ReadAllTextAsync(filePath);
            var orderObject = JsonUtils.Deserialize<OrderObject>(json);
            if(orderObject!=null)
            {
                LogUtil.Info("从文件系统中加载收银订单(断电保护)<" + orderObject.Id + ">");
                // An order that is already in storage is dropped from memory only. The file itself
                // is left in place here.
                if (await OrderCheckOutEnable(orderObject))
                {
                    //判断缓存文件中保存的订单
                    orderObject = null;
                }
            }
            return orderObject;
        }
        return null;
    }

    public void CancelUnFinishedOrder()
    {
        // Same as DeletePowerOffOrderFile with exception logging on.
        DeletePowerOffOrderFile(true);
    }

    public void RestoreOnlinePayToInit(OrderObject orderObject)
    {
        // Only an open order with payments is handled. For each online payment, log rows for that
        // payNo and payTypeNo that are in status 1 are set back to status 0.
        if (orderObject.Pays != null && orderObject.OrderStatus == OrderStatus.开单)
        {
            var tempData = orderObject.Pays.FindAll(t => BusinessConsts.OnLinePays.Contains(t.No));

            if (tempData.Count > 0 && orderObject.Pays != null && orderObject.OrderStatus == OrderStatus.开单)
            {
                var onPayList = orderObject.Pays.FindAll(t => BusinessConsts.OnLinePays.Contains(t.No));
                if (onPayList.Count > 0)
                {
                    string sql = "UPDATE pos_online_pay_log SET payStatus=0 WHERE payNo=? AND payStatus=1 AND payTypeNo=?;";
                    foreach (var onPay in onPayList)
                    {
                        ExecuteNoneQuery(sql, onPay.PayNo, onPay.No);
                    }
                }
            }
        }
    }

    public OrderObject OrderObjectSetValue(OrderObject orderObject)
    {
        // Each call gets a new snowflake Id and a separate ObjectId.
        orderObject.Id = SnowFlakeUtil.GetId().ToString();
        orderObject.TenantId = BusinessDataCache.Cache.Authc.TenantId;
        orderObject.ObjectId = ObjectId.GenerateNewStringId();
        orderObject.StoreId = BusinessDataCache.Cache.Authc.StoreId;
        orderObject.StoreNo = BusinessDataCache.Cache.Authc.StoreNo;
        orderObject.StoreName = BusinessDataCache.Cache.Authc.StoreName;
        orderObject.WorkerNo = BusinessConsts.Worker.No;
        orderObject.WorkerName = BusinessConsts.Worker.Name;
        orderObject.PosNo = BusinessDataCache.Cache.Authc.PosNo;
        orderObject.TenantId = BusinessDataCache.Cache.Authc.TenantId;
        orderObject.CashierAction = CashierAction.销售;
        orderObject.MacAddress = AndroidHelper.GetMacAddress();
        orderObject.IpAddress = AndroidHelper.GetIPAddress();
        orderObject.DeviceName = AndroidHelper.GetDeviceName();
        orderObject.ShiftId = BusinessConsts.Shift.Id;
        orderObject.ShiftNo = BusinessConsts.Shift.No;
        orderObject.ShiftName = BusinessConsts.Shift.Name;
        orderObject.CreateDate = DateTimeUtil.GetNowFormat();
        orderObject.CreateUser = BusinessConsts.Worker.Name;
        orderObject.Weeker = DateTimeUtil.GetChineseWeekOfDay(DateTime.Now);
        orderObject.Weather = string.Empty;
        orderObject.SaleDate = DateTimeUtil.GetNowFormat();
        orderObject.PostWay = PostWay.堂食;
        orderObject.OrderStatus = OrderStatus.开单;
        orderObject.PaymentStatus = OrderPaymentStatus.未支付;
        // All collections are replaced with new empty lists, so an order passed in that already
        // has items or payments loses them.
        orderObject.Items = new List<OrderItem>();
        orderObject.Pays = new List<OrderPay>();
        orderObject.Promotions = new List<PromotionOrder>();
        orderObject.WeightContinueItems = new List<OrderItem>();
        orderObject.IsPlus = 0;
        return orderObject;
    }

    public static PayMode? GetPayMode(string no, bool allowDisabled = false)
    {
        // Returns null when the pay type cache is null or no pay mode matches the number.
        PayMode? payMode = null;
        List<PayMode> payList = BusinessDataCache.Cache.PayTypes;
        if (payList != null)
        {
            // By default only modes with FrontFlag 1 are returned. allowDisabled removes that
            // filter.
            if (allowDisabled)
                payMode = payList.FirstOrDefault(x => x.No == no);
            else
                payMode = payList.FirstOrDefault(x => x.No == no && x.FrontFlag == 1);
        }

        return payMode;
    }
}
