/*
 * Keeps barcode scale records and their linked product rows in the local database and pushes
 * product data to the scales over TCP. Save, Delete, List and ListItems keep a scale row and its
 * product rows in step through ExecuteForTran, and CheckScaleStatus probes every address of each
 * scale and stores Enabled or Disabled. DoUpload reads the line settings and the scale's product
 * rows, keeps either all products or only the changed ones, and adjusts steelyard codes and
 * prices. It then hands the list to the nested DahuaTMBarcodeScale, which assigns PLU numbers,
 * formats one text record per product and sends each record to every scale address in the LAN
 * prefix. After a successful upload the product rows take the sent values and TransCount is
 * raised, and CompareProductItemChange uses these on the next incremental run. Progress and errors
 * are reported through the "barcodescale_status:notify" message event.
 */
using SQLite;
using System.Linq.Expressions;
using System.Net;
using System.Text;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidBusiness.Utils;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    public class BarcodeScaleBusiness : BaseBusiness
    {
        private static object _lock = new object();
        private static BarcodeScaleBusiness _instance = null;
        /// <summary>
        /// Static, so it is shared by every instance. DoUpload sets it and clears it in its finally
        /// block, and a DoUpload call that finds it set returns at once with no message.
        /// </summary>
        public static bool _isRunning = false;
        /// <summary>
        /// Returns true only when ip parses as an IP address and a TCP connection opens within the
        /// 5000 timeout, and the connection is closed again at once. A host name such as "scale01"
        /// fails the parse and returns false without connecting, and any exception also gives
        /// false.
        /// </summary>
        public static Task<bool> TestBarCodeScaleIp(string ip, int port)
        {
            return Task.Run(() =>
            {
                if (IPAddress.TryParse(ip, out IPAddress address))
                {
                    try
                    {
                        TcpSocketAsynchClient client = new TcpSocketAsynchClient(ip, port);
                        if (client.Connect(5000))
                        {
                            client.Close();
                            return true;
                        }
                        return false;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// Double-checked creation: the outer test skips the lock once the instance exists, and the
        /// inner test stops two threads that both saw null from each building one.
        /// </summary>
        public static BarcodeScaleBusiness Instance
        {
            get
            {
                if(_instance == null)
                {
                    lock(_lock)
                    {
                        if(_instance == null)
                        {
                            _instance = new BarcodeScaleBusiness();
                        }
                    }
                }
                return _instance;
            }
        }
        /// <summary>
        /// Removes the product rows that point at the scale first and then the scale row itself,
        /// both in one ExecuteForTran call.
        /// </summary>
        public Task Delete(BarcodeScaleItem item)
        {
            return Task.Run(async () =>
            {
                await ExecuteForTran(db =>
                {
                    db.Execute("DELETE FROM pos_barcode_scale_item_product WHERE scaleItemId=?", item.Id);
                    
                    db.Delete(item);
                });
            });
        }
        public async Task CheckScaleStatus(List<BarcodeScaleItem> items)
        {
            foreach (var item in items)
            {
                var ipSplitStrs = item.IpAddress.Split(",", StringSplitOptions.RemoveEmptyEntries);
                item.Status = BarcodeScaleStatus.Enabled;
                foreach (var ip in ipSplitStrs)
                {
                    if (!await TestBarCodeScaleIp(ip, item.Port.ToInt(0)))
                    {
                        item.Status = BarcodeScaleStatus.Disabled;
                        break;
                    }
                }
            }
            // All items are written back together after probing, whether or not their status
            // changed.
            await ExecuteForTran(db =>
            {
                db.UpdateAll(items, true);
            });
        }
        /// <summary>
        /// A blank or whitespace Id marks a new scale. A generated id is then set on the item and
        /// copied into every product's ScaleItemId. On update the products are not re-stamped, so
        /// they must already carry the scale's Id.
        /// </summary>
        public Task Save(BarcodeScaleItem item,List<BarcodeScaleItemProduct> products)
        {
            return Task.Run(async () =>
            {
                bool isUpdate = true;
            if (string.IsNullOrWhiteSpace(item.Id))
            {
                item.Id = SnowFlakeUtil.GetIdStr();
                isUpdate = false;
                products.ForEach(t=>t.ScaleItemId = item.Id);
            }

            await ExecuteForTran(db =>
            {
                if (isUpdate)
                {
                    db.Update(item);
                }
                else
                {
                    // A new scale always starts with Status 0, whatever the caller set.
                    item.Status = 0;
                    db.Insert(item);
                }
                // The old product set is deleted and the given list inserted, so the list replaces
                // the stored rows. An empty list leaves the scale with no products.
                db.Execute("DELETE FROM pos_barcode_scale_item_product WHERE scaleItemId=?", item.Id);
                db.InsertAll(products, true);
            });
            });
            
        }

        public Task<List<BarcodeScaleItem>> List()
        {
            return Task.Run(() =>
            {
                return Query<BarcodeScaleItem>();
            });
        }

        public Task<List<BarcodeScaleItemProduct>> ListItems(BarcodeScaleItem item)
        {
            return Task.Run(() =>
            {
                // Only rows whose ScaleItemId equals the scale's Id are returned.
                return Query<BarcodeScaleItemProduct>(t=>t.ScaleItemId == item.Id); 
            });
        }

        public BarcodeScaleBusiness() { }

        /// <summary>
        /// With uploadAll true, every saleable product linked to the scale is sent. With false,
        /// only those that CompareProductItemChange flags are sent. With uploadPromotionPrice
        /// false, the regular sale price is sent instead of the special price. Exceptions inside
        /// the try are logged and reported as a message, so the task still completes normally.
        /// </summary>
        public Task DoUpload(BarcodeScaleItem item,bool uploadAll,bool uploadPromotionPrice=true)
        {
            return Task.Run(async () =>
            {
                if (_isRunning)
                    return;
                // This check runs before the flag is set and outside the try, so a null item
                // faults the returned task and leaves _isRunning false.
                if (item == null)
                    throw new MessageException("条码秤不能为空");
                _isRunning = true;
                IBarcodeScale? service = null;
                try
                {
                    // The brand is matched by enum name from BrandName. GetBarcodeScale throws for
                    // any brand other than DaHua_TM, and the catch below reports that.
                    var supportBarcodeScaleBrand = BarCodeScaleBrandEnum.DaHua_TM;
                    Enum.TryParse(item.BrandName,out supportBarcodeScaleBrand);
                    service = GetBarcodeScale(supportBarcodeScaleBrand);
                    if (service == null)
                    {
                        var title = uploadAll ? "无可传输数据" : "数据无变化，跳过传输";
                        await EventsManager.MsgEvent.Send("barcodescale_status:notify", $"<{item.Name}>传秤{title}");
                        return;
                    }
                    var barcodeType = BusinessDataCache.Cache.GetLineSystemSet("STEELYARD", "electronic_code_type");
                    BarCodeTypeEnum bacodeTypeTrans = BarCodeTypeEnum.BCT_PLU;
                    // Only the setting value "12" selects BCT_PLU. Any other value, null included,
                    // selects BCT_Bar.
                    if (barcodeType == "12")
                    {
                        bacodeTypeTrans = BarCodeTypeEnum.BCT_PLU;
                    }
                    else
                    {
                        bacodeTypeTrans = BarCodeTypeEnum.BCT_Bar;
                    }
                    var barcodeSign = BusinessDataCache.Cache.GetLineSystemSet("STEELYARD", "electronic_code_identification");
                    // Amount and weight settings fall back to 0 when missing or not numeric.
                    var barcodeMoneyDegree = BusinessDataCache.Cache.GetLineSystemSet("STEELYARD", "electronic_code_amount").ToInt(0);
                    var barcodeWeightDegree = BusinessDataCache.Cache.GetLineSystemSet("STEELYARD", "electronic_code_weight").ToInt(0);
                    if (string.IsNullOrEmpty(barcodeSign))
                        throw new MessageException("电子秤条码标识不能为空");

                    var itemProducts = await ListItems(item);

                    if (itemProducts.IsNullOrEmpty())
                    {
                        var title = uploadAll ? "无可传输数据" : "数据无变化，跳过传输";
                        await EventsManager.MsgEvent.Send("barcodescale_status:notify",$"<{item.Name}>传秤{title}");
                        return;
                    }

                    var itemProductIds = itemProducts.ConvertAll<string>(x => x.ProductId);
                    // A product reaches productList only if it is both saleable and linked to this
                    // scale. Linked products that are not saleable are dropped without a message.
                    var products = ProductBusiness.Instance.GetCanSaleProduct().Where(p => itemProductIds.Contains(p.Id));
                    List<ProductExt> productList = new List<ProductExt>();
                    if (products != null && products.Count() > 0)
                    {
                        productList = products.ToList();
                    }

                    // Keyed by ProductId. If two rows share a ProductId, the later row wins.
                    var itemProductMap = new Dictionary<string, BarcodeScaleItemProduct>();
                    itemProducts.ForEach(x => {
                        itemProductMap[x.ProductId] = x;
                    });

                    if (!uploadAll)
                    {
                        var incrementList = new List<ProductExt>();
                        productList.ForEach(x =>
                        {
                            if (itemProductMap.ContainsKey(x.Id))
                            {
                                var tempItem = itemProductMap[x.Id];
                                // A product is kept only when a stored row exists for it and that
                                // row differs from it.
                                if (CompareProductItemChange(x, tempItem))
                                {
                                    incrementList.Add(x);
                                }
                            }
                        });
                        productList = incrementList;
                    }
                    if (productList != null && productList.Count > 0)
                    {
                        productList = ObjectCopyUtil.DeepCloneByEmit(productList);
                    }
                    // A product's own non-blank steelyard code wins, and the stored row's code is
                    // used only when the product's code is blank. For product "12" and row "34",
                    // the code is first set to 34 and then put back to 12. For product "" and row
                    // "34", it stays 34.
                    productList.ForEach(x =>
                    {
                        string? tempSteelyardCode = x.SteelyardCode;
                        if (itemProductMap.ContainsKey(x.Id))
                        {
                            x.SteelyardCode = itemProductMap[x.Id].SteelyardCode;
                        }

                        if (!string.IsNullOrWhiteSpace(tempSteelyardCode) && x.SteelyardCode != tempSteelyardCode)
                        {
                            x.SteelyardCode = tempSteelyardCode;
                        }
                        if(uploadPromotionPrice == false)
                        {
                            // The sale price is written into SpecialPrice, so both the scale and
                            // the stored TransPrice receive the regular price.
                            x.SpecialPrice = x.SalePrice;
                        }
                    });

                    if (productList != null && productList.Count() > 0)
                    {
                        var enableHotKey = item.EnableHotKey;
                        // A false result means at least one address or record failed. The method
                        // then returns before any row is updated, so the next incremental run sees
                        // the same differences and sends again.
                        var uploadStatus = await service.UploadGoods(item, productList, bacodeTypeTrans, barcodeSign, barcodeMoneyDegree, barcodeWeightDegree);
                        await EventsManager.MsgEvent.Send("barcodescale_status:notify",$"<{item.Name}>传秤{(uploadStatus ? "成功" :"失败")}");

                        if(uploadStatus == false)
                        {
                            return;
                        }
                        // Hot keys are pushed only after a successful upload and only when
                        // EnableHotKey is "1". The result is ignored.
                        if (enableHotKey == "1")
                        {
                            service.UploadHotKeys(productList);
                        }
                        var updateItemList = new List<BarcodeScaleItemProduct>();
                        // Copies the sent values into the stored rows. Raising TransCount above 0
                        // removes the "never sent" trigger in CompareProductItemChange, and the
                        // other fields become the baseline for the next comparison.
                        productList.ForEach(tempProduct =>
                        {
                            if (!itemProductMap.ContainsKey(tempProduct.Id))
                                return;
                            var tempItem = itemProductMap[tempProduct.Id];
                            tempItem.TransPrice = tempProduct.SpecialPrice;
                            tempItem.BarCode = tempProduct.BarCode;
                            tempItem.Name = tempProduct.Name;
                            tempItem.ShortName = tempProduct.ShortName;
                            tempItem.ValidDays = tempProduct.ValidDays;
                            tempItem.UnitName = tempProduct.UnitName;
                            tempItem.WeightWay = tempProduct.WeightWay;
                            if(tempItem.SteelyardCode != tempProduct.SteelyardCode && !string.IsNullOrWhiteSpace(tempProduct.SteelyardCode))
                            {
                                tempItem.SteelyardCode = tempProduct.SteelyardCode;
                            }
                            
                            tempItem.TransCount += 1;
                            updateItemList.Add(tempItem);
                        });
                        if (updateItemList.Count <=0)
                        {
                            return;
                        }
                        // The sync time is stored as a string of local time, and the scale is
                        // marked Enabled with its rows in the same ExecuteForTran call.
                        item.LastSyncDate = DateTime.Now.ToDateTimeString();
                        item.Status = BarcodeScaleStatus.Enabled;
                        await ExecuteForTran((db) =>
                        {
                            db.Update(item);
                            db.UpdateAll(updateItemList, true); 
                        });
                        return;
                    }
                    else
                    {
                        var title = uploadAll ? "无可传输数据" : "数据无变化，跳过传输";
                        await EventsManager.MsgEvent.Send("barcodescale_status:notify",$"<{item.Name}>传秤{title}");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Error(ex, "传秤异常");
                    await EventsManager.MsgEvent.Send("barcodescale_status:notify", $"传秤异常:{ex.Message}");
                }
                finally
                {
                    if(service != null)
                    {
                        service = null;
                    }
                    // Cleared in finally, so early returns and caught failures also let the next
                    // upload run.
                    _isRunning = false;
                }
            });
        }



        /// <summary>
        /// A new scale object is created for each upload, so per-upload fields such as sendFailed
        /// do not carry over from earlier calls.
        /// </summary>
        private IBarcodeScale? GetBarcodeScale( BarCodeScaleBrandEnum type)
        {
            if (type == BarCodeScaleBrandEnum.DaHua_TM)
            {
                return new DahuaTMBarcodeScale();
            }
            else
            {
                //目前只支持大华称
                throw new ArgumentException("无效条码秤品牌");
            }
        }

        /// <summary>
        /// Returns true if any sent field differs from its stored value, or if TransCount is 0
        /// because the row was never sent. The steelyard code counts only when HandCodeFlag is 0
        /// and the product's code is non-blank. For example, a stored TransPrice of 5.00 against a
        /// SpecialPrice of 4.50 returns true.
        /// </summary>
        private static bool CompareProductItemChange(ProductExt product, BarcodeScaleItemProduct item)
        {
            if (item.Name != product.Name
                || item.ShortName != product.ShortName
                || item.BarCode != product.BarCode
                || item.SpecId != product.SpecId
                || (item.HandCodeFlag == 0 && !string.IsNullOrWhiteSpace(product.SteelyardCode) && item.SteelyardCode != product.SteelyardCode)
                || item.TransPrice != product.SpecialPrice
                || item.UnitName != product.UnitName
                || item.ValidDays != product.ValidDays
                || item.WeightWay != product.WeightWay
                || item.TransCount == 0)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Brand-specific upload contract. UploadGoods returns true only when every send to every
        /// address succeeded.
        /// </summary>
        public interface IBarcodeScale
        {
            
            Task<bool> UploadGoods(BarcodeScaleItem item, List<ProductExt> products, BarCodeTypeEnum barcodeType,string barcodeSign, int amountPrecision,int weightPrecision);
            bool UploadHotKeys(List<ProductExt> products);
        }

        /// <summary>
        /// UploadGoods must run first in each upload, because it sets barCodeScale and clears
        /// sendFailed before SendGoods reads them.
        /// </summary>
        public class DahuaTMBarcodeScale : IBarcodeScale
        {
            private BarcodeScaleItem barCodeScale;
            private bool sendFailed;

            /// <summary>
            /// 条码秤所在网段（地址前缀），环境变量POS_SCALE_LAN可改写
            /// </summary>
            private static readonly string ScaleLan = Environment.GetEnvironmentVariable("POS_SCALE_LAN") ?? "192.168.";

            /// <summary>
            /// One record per product, built in UploadGoods and formatted by SetGoods.
            /// </summary>
            public class BarCodeScaleGoods
            {
                public string pluCode { get; set; }
                public string code { get; set; }

                public decimal price { get; set; }

                public string goodsName { get; set; }

                public int weightWay { get; set; }

                public int validDays { get; set; }

                public string barcodeSign { get; set; }

                public string productId { get; set; }
            }

            /// <summary>
            /// The price check runs over all goods before anything is sent. A price of 9999.99
            /// gives 999999 and passes, while 10000.00 gives 1000000 and throws.
            /// </summary>
            private async Task SendGoods(List<BarCodeScaleGoods> goods)
            { 
                foreach (var good in goods)
                {
                    if (good.price * 100 > 999999)
                        throw new MessageException("商品【" + good.goodsName + "】的价格过大，不能超过9999.99元");
                }

                Dictionary<string, string> listData = new Dictionary<string, string>();
                // The sign used in the records is read again here from the settings, and "0" is
                // rejected as well as empty.
                var barcodeSign = BusinessDataCache.Cache.GetLineSystemSet("STEELYARD", "electronic_code_identification");
                if (string.IsNullOrEmpty(barcodeSign))
                    throw new MessageException("电子秤条码标识不能为空");
                if(barcodeSign == "0")
                {
                    throw new MessageException("请在后台系统->基础设置菜单中设置2位电子秤条码标识");
                }
                foreach (var good in goods)
                {
                    var dataStr = SetGoods(good, barcodeSign);
                    // Records are keyed by product id, so two goods with the same productId make
                    // Add throw before any connection opens.
                    listData.Add(good.productId, dataStr);
                }



                // Duplicate addresses are removed so a scale listed twice gets one upload. Only
                // addresses in the scale LAN ("192.168." unless POS_SCALE_LAN says otherwise) are
                // sent to. Others are skipped without any message.
                var ips = barCodeScale.IpAddress.Split(",", StringSplitOptions.RemoveEmptyEntries);
                var ipList = ips.Distinct().ToList();

                foreach (var ip in ipList)
                {                    
                    if (!ip.StartsWith(ScaleLan))
                        continue;
                    try
                    {
                        await EventsManager.MsgEvent.Send("barcodescale_status:notify","准备传秤-"+ip+ ":"+ barCodeScale.Port);
                        // The port falls back to 4100 when it does not parse.
                        TcpSocketAsynchClient client = new TcpSocketAsynchClient(ip, barCodeScale.Port.ToInt(4100));
                        // A failed connection marks the upload failed and moves on to the next
                        // address. The per-address catch likewise keeps one failing address from
                        // stopping the others.
                        if (!client.Connect(5000))
                        {
                            await EventsManager.MsgEvent.Send("barcodescale_status:notify",$"传秤-{ip}:{barCodeScale.Port}无法连接");
                            sendFailed = true;
                            continue;
                        }
                        foreach (var key in listData.Keys)
                        {
                            var dataStr = listData[key];
                            // Each record is GB2312-encoded and followed by carriage return, line
                            // feed and byte 0x03.
                            var datas = Encoding.GetEncoding("gb2312").GetBytes(dataStr).ToList();
                            datas.Add(0x0d);
                            datas.Add(0x0a);
                            datas.Add(0x03);
                            // Records are sent one at a time, and each waits for a reply before
                            // the next is sent.
                            var resutlBytes = client.SendWaitReply(datas.ToArray(), 5000, 5000);
                            // An empty reply is reported to the user and marks the upload as
                            // failed. The loop goes on with the remaining records.
                            if (resutlBytes.IsNullOrEmpty())
                            {
                                //发送失败,把商品打印出来
                                sendFailed = true;
                                var tempGood = goods.Find(t => t.productId == key);
                                if (tempGood != null)
                                {
                                    await EventsManager.MsgEvent.Send("barcodescale_status:notify", $"传秤-{ip}:{barCodeScale.Port}-失败，商品:{tempGood.goodsName}");
                                }

                            }
                        }
                        // The connection is closed only on this normal path.
                        client.Close();
                        // The count reported is the number of records tried at this address,
                        // including any that failed.
                        await EventsManager.MsgEvent.Send("barcodescale_status:notify",$"传秤-{ip}:{barCodeScale.Port}完成，共{listData.Count}条");
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Error("传秤失败！", ex, null);
                        sendFailed = true;
                        await EventsManager.MsgEvent.Send("barcodescale_status:notify",$"传秤-{ip}:{barCodeScale.Port}异常，{ex.Message}");
                    }
                }
            }

            /// <summary>
            /// Builds one record string from fixed-width fields. A price of 12.34 becomes 1234 and
            /// then "001234", and the int cast truncates, so 12.345 also gives 1234. PLU is
            /// left-padded to 4 digits and the barcode to 7, and longer values are not cut. The
            /// name is cut to 9 characters before ChineseToCoding.
            /// </summary>
            private string SetGoods(BarCodeScaleGoods goods, string barcodeSign)
            {
                string pluCode = goods.pluCode;
                string code = goods.code;
                string price = ((int)(goods.price * 100)).ToStr();
                string goodsName = goods.goodsName;
                if (goodsName.Length > 9)
                {
                    goodsName = goodsName.Substring(0, 9);
                }
                goodsName = goodsName.ChineseToCoding();

                pluCode = pluCode.PadLeft(4, '0');
                price = price.PadLeft(6, '0');
                code = code.PadLeft(7, '0');

                string validDay = "000";

                // Valid days under 1000 are padded to three digits, so 30 becomes "030". Anything
                // from 1000 up is capped at "999".
                if (goods.validDays < 1000)
                {
                    validDay = goods.validDays.ToStr().PadLeft(3, '0');
                }
                else
                {
                    validDay = "999";
                }

                // WeightWay 1 gives "0" and any other value gives "1". Every space is then
                // removed, including any inside the barcode or the encoded name.
                string data = $"!0V {pluCode} A {code} {price} {(goods.weightWay == 1 ? "0" : "1")} 00 00 00 {validDay} {barcodeSign} 00 0000000000000 00000 00 00 00 00 00 00 00 00 00 00 00 00 00 00 B {goodsName} 00 C00D00E";
                data = data.Replace(" ", "");
                return data;

            }

            /// <summary>
            /// Products without a steelyard code get generated PLU numbers that skip codes other
            /// products already carry. With existing codes "7" and "0002", seqList holds "0007" and
            /// "0002". The first uncoded product gets "0001", and the next tries "0002", finds it
            /// taken and gets "0003".
            /// </summary>
            public async Task<bool> UploadGoods(BarcodeScaleItem item, List<ProductExt> products,BarCodeTypeEnum barcodeType,string barcodeSign,int amountPrecision,int weightPrecision)
            {
                barCodeScale = item;
                sendFailed = false;
                List<BarCodeScaleGoods> barGoodsLst = new List<BarCodeScaleGoods>();
                // Existing codes are normalised here the same way as below, by padding to 4 and
                // keeping the first four characters.
                List<string> seqList = products.Where(p => !string.IsNullOrEmpty(p.SteelyardCode)).Select(p => p.SteelyardCode.PadLeft(4, '0').Substring(0, 4)).ToList();
                var tempIndex = 0;
                products.ForEach(product =>
                {
                    string pluCode = product.SteelyardCode;
                    if (string.IsNullOrEmpty(pluCode))
                    {
                        // Products without a steelyard code get sequential PLUs starting at 0001.
                        // seqList holds the codes that other products already carry, so
                        // generated numbers skip them.
                        pluCode = (++tempIndex).ToString().PadLeft(4, '0');
                        if (seqList.Contains(pluCode))
                        {
                            // The search stops once the counter reaches 4000.
                            while (tempIndex < 4000)
                            {
                                if (!seqList.Contains(pluCode))
                                    break;
                                pluCode = (++tempIndex).ToString().PadLeft(4, '0');
                            }
                        }
                        seqList.Add(pluCode);
                    }
                    else
                    {
                        // Codes are padded to four characters and then cut to their first four, so
                        // "7" becomes "0007" and "12345" becomes "1234".
                        pluCode = pluCode.PadLeft(4, '0');
                        pluCode = pluCode.Substring(0, 4);
                    }

                    // The price sent is SpecialPrice, which DoUpload may already have replaced
                    // with the sale price.
                    barGoodsLst.Add(new BarCodeScaleGoods()
                    {
                        barcodeSign = barcodeSign,
                        code = product.BarCode,
                        pluCode = pluCode,
                        goodsName = product.Name,
                        price = product.SpecialPrice,
                        validDays = (int)product.ValidDays,
                        productId = product.Id,
                        weightWay = product.WeightWay,
                    });

                });
                
                await SendGoods(barGoodsLst);
                // This returns false when SendGoods met a connection failure, an empty reply or
                // an exception on any address.
                return !sendFailed;

            }

            public bool UploadHotKeys(List<ProductExt> products)
            {
                return true;
            }
        }
    }
}
