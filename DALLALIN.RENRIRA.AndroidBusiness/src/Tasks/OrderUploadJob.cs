/*
 * Uploads locally stored sales orders that are still pending to the server as a background job.
 * Execute runs only when online with a worker set and no other run in progress, and then either
 * counts a skipped run or calls UploadOrder. UploadOrder picks at most five pending orders,
 * favouring those with the fewest upload errors, and sends each one with a tenant id to DoUpload.
 * DoUpload rebuilds the full order, may calculate member points, turns the order into a nested
 * payload through BuildUploadOrder, posts it with CommonApi and records the server's reply on the
 * order before saving it. The runs share the static isRunning and noUploadCount fields and the
 * BusinessConsts.UploadData4Order flag, which UploadOrder clears when nothing is pending.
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

#nullable enable
namespace DALLALIN.RENRIRA.AndroidBusiness.Tasks
{
    /// <summary>
    /// Background job that uploads sales orders that are still pending (UploadStatus 0), one
    /// request per order, and stores each order's result code, message and error count on the
    /// order.
    /// </summary>
    public class OrderUploadJob : BaseJob
    {
        /// <summary>
        /// True while a run is between its early checks and its finally block. It is static, so
        /// every instance of the job sees the same value.
        /// </summary>
        private static bool isRunning;
        /// <summary>
        /// Counts skipped runs while no new order data is flagged. On the 31st run the upload goes
        /// ahead anyway, so pending orders are retried even if the flag is never set.
        /// </summary>
        private static int noUploadCount;
        /// <summary>
        /// Never used in the code shown; the guard against running twice is the static isRunning
        /// flag.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// Runs the checks in a fixed order: online state, signed-in worker, then the in-progress
        /// flag. Every early return happens inside the try, so the finally block still runs, but by
        /// then started is still false and the flag is left alone.
        /// </summary>
        public override async Task Execute()
        {
            // Records whether this call set isRunning. Without it, a run that returns early
            // because another run is active would clear that other run's flag in its finally
            // block.
            bool started = false;
            try
            {
                // When offline, the job does nothing, and the skip counter does not move either.
                if (!BusinessConsts.Online)
                    return;
                // A run needs a signed-in worker, because DoUpload later writes the worker's name
                // into ModifyUser.
                if (BusinessConsts.Worker == null)
                    return;
                // Static flag shared by all instances; it is only cleared by the run that set it,
                // through started.
                if (OrderUploadJob.isRunning)
                    return;
                // The flag is set before the counter check, so a run that only raises the counter
                // also holds the flag until its finally block.
                OrderUploadJob.isRunning = true;
                // Set right after the flag, so that from here on any exit, including an exception,
                // clears the flag in finally.
                started = true;
                // Example: with the flag false, runs 1 to 30 only raise the counter from 0 to 30.
                // The next run sees 30, uploads, and resets the counter to 0.
                if (!BusinessConsts.UploadData4Order && OrderUploadJob.noUploadCount < 30)
                {
                    // A skipped run does no database or network work. It only moves the counter
                    // one step closer to the forced upload.
                    ++OrderUploadJob.noUploadCount;
                }
                else
                {
                    // The limit of 5 caps each run at five orders and five requests. A larger
                    // backlog drains over several runs, five orders at a time, for as long as
                    // UploadData4Order stays set or the counter forces a run.
                    await this.UploadOrder(5);
                    // Reached only if UploadOrder returns normally, which it always does because
                    // it catches its own errors, so the counter resets after every upload attempt.
                    OrderUploadJob.noUploadCount = 0;
                }
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so the caller of Execute never sees it. The
                // finally block still clears the flag, so the next run is not blocked.
                LogUtil.Error(ex, "上传订单任务发生异常");
            }
            finally
            {
                // The flag is cleared on normal completion, on a skipped run and after an
                // exception, but only by the call that set it.
                if (started)
                    OrderUploadJob.isRunning = false;
            }
        }

        /// <summary>
        /// Loads every pending order and keeps up to limit of them, fewest upload errors first, so
        /// orders that keep failing do not block newer ones.
        /// </summary>
        private async Task UploadOrder(int limit)
        {
            // One try covers the query and the whole loop. An exception that escapes to this level
            // ends the batch, and the rest of the selected orders wait for a later run.
            try
            {
                // The filter runs before the limit, so the whole set of pending rows is loaded
                // into memory each time.
                List<OrderObject> list = await OrderBusiness.Instance.Query<OrderObject>(x => x.UploadStatus == 0);
                // OrderBy is stable, so orders with the same error count keep the order the query
                // returned them in.
                list = [.. list.OrderBy(x => x.UploadErrors).Take(limit)];
                // With no pending orders the else branch clears UploadData4Order. Later runs then
                // go back to counting skips until something sets the flag again or the counter
                // reaches 30. For example, an empty result leaves the flag false, so the next 30
                // runs only count, and the 31st queries again.
                if (list != null && list.Count > 0)
                {
                    // Orders are handled one at a time in the sorted order, and each is awaited
                    // before the next starts.
                    foreach (OrderObject order in list)
                    {
                        // Orders with no tenant id are logged and skipped, and their error count is
                        // raised so they do not keep taking the first slots.
                        if (string.IsNullOrWhiteSpace(order.TenantId))
                        {
                            // The whole order is serialized into the log entry, so the record can
                            // be identified without a tenant id.
                            LogUtil.Error("订单租户ID为空！" + JsonUtils.Serialize(order), (Type)null);
                            // UploadStatus stays 0, so the order remains pending and is picked
                            // again. Each pass raises its error count by one. For example, an
                            // order at 0 errors moves to 1 and then sorts after any pending order
                            // still at 0.
                            ++order.UploadErrors;
                            // Saved at once, so the raised count is in the database before the
                            // next run's query sorts by it.
                            await OrderBusiness.Instance.Update<OrderObject>(order);
                        }
                        else
                        {
                            // DoUpload rebuilds, sends and saves the order itself, and catches its
                            // own exceptions, so a failed order is marked and the loop goes on to
                            // the next one.
                            await this.DoUpload(order);
                            // Short pause between orders, so requests are sent one after another
                            // rather than at once.
                            await Task.Delay(10);
                        }
                    }
                }
                else
                    BusinessConsts.UploadData4Order = false;
            }
            catch (Exception ex)
            {
                // The error is only logged, and the method returns normally. Execute therefore
                // resets noUploadCount as it would after a successful batch.
                LogUtil.Error(ex, "上传销售订单任务发生异常");
            }
        }

        /// <summary>
        /// The passed order is only used for its Id. The full order is rebuilt with items, pays and
        /// promotions, and that rebuilt order is what gets updated and saved.
        /// </summary>
        private async Task DoUpload(OrderObject order)
        {
            // Any exception from the rebuild, the point calculation, the request or the response
            // handling ends up in the catch below, and the finally block then saves whatever state
            // the order has reached.
            try
            {
                // The parameter is replaced by the rebuilt object, so the catch and finally blocks
                // work on the rebuilt order, not on the one passed in. If the rebuild returns
                // null, the finally block saves nothing, and the stored row keeps its old upload
                // fields and stays pending.
                order = await OrderBusiness.Instance.BuilderOrderObject(order.Id);
                // If the rebuilt order is null, nothing is sent and nothing is saved.
                if (order != null)
                {
                    // Points are calculated only for member orders that have no positive points
                    // yet, so points already set are never recalculated.
                    if (order.AddPoint <= 0M)
                    {
                        // This runs before BuildUploadOrder reads the order, so whatever the
                        // calculation sets on the order goes into the payload and into the later
                        // save. Orders without a member id skip it, and addPoint is sent as it is.
                        if (!string.IsNullOrWhiteSpace(order.MemberId))
                            await OrderBusiness.Instance.CalculatePoint(order);
                    }

                    // Item1 tells whether Item2 is the payload. On failure Item2 holds a message
                    // string, which this method does not read.
                    Tuple<bool, object> tuple = this.BuildUploadOrder(order);
                    // When building the payload fails, the order is still saved with a new time
                    // stamp but no new error count or code, so it stays pending.
                    if (tuple.Item1)
                    {
                        // A new client is created for each order, and nothing is shared between
                        // requests.
                        CommonApi commonApi = new CommonApi();
                        // A failed request throws, and the catch below turns it into one more
                        // upload error with code "-1".
                        UploadOrderResponse rs = await commonApi.UploadOrder(tuple.Item2);
                        // The three reply fields are read through the UploadResponse type, and the
                        // switch below decides what they mean.
                        string status = ((UploadResponse)rs).Status;
                        string msg = ((UploadResponse)rs).Msg;
                        string serverId = ((UploadResponse)rs).ServerId;
                        // Status is compared as a string: "0" means success and stores the server
                        // id, "1" and "2" add one error, and any other value changes only the code
                        // and message.
                        switch (status)
                        {
                            // Success is the only branch that moves UploadStatus off 0. The order
                            // then no longer matches the pending query and is not sent again.
                            case "0":
                                order.ServerId = serverId;
                                order.UploadStatus = 1;
                                break;
                            // Status "1" and status "2" both leave UploadStatus at 0, so the order
                            // is retried in later runs behind orders with fewer errors.
                            case "1":
                                ++order.UploadErrors;
                                break;
                            case "2":
                                ++order.UploadErrors;
                                break;
                        }
                        // Stored for every response, including unknown statuses, so the last
                        // server reply can be seen on the order.
                        order.UploadCode = status;
                        // The message is stored as the server returned it, replacing any earlier
                        // message, including the local one set by the catch below.
                        order.UploadMessage = msg;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged first. The order is then marked as failed, unless the
                // rebuild itself returned or threw before an order existed.
                LogUtil.Error(ex, "上传销售订单任务-doUpload发生异常");
                // Guarded because the rebuild call itself may throw before the order is set.
                if (order != null)
                {
                    // For example, an order with 3 upload errors goes to 4, and its code and
                    // message are replaced by the local ones. UploadStatus is not touched, so it
                    // stays pending.
                    ++order.UploadErrors;
                    // "-1" marks a local exception, kept apart from the codes the server returns.
                    order.UploadCode = "-1";
                    // This fixed text replaces any server message from an earlier attempt, so the
                    // stored message always matches the stored "-1" code.
                    order.UploadMessage = "上传销售订单发生异常";
                }
            }
            finally
            {
                // This block saves on every path that has a rebuilt order: success, a server
                // error, a failed payload and a local exception. Each attempt therefore leaves a
                // new time stamp and modifier on the record.
                if (order != null)
                {
                    // The time stamps are in local time, formatted by the project's
                    // ToDateTimeString.
                    order.UploadTime = DateTime.Now.ToDateTimeString();
                    // This reads BusinessConsts.Worker.Name without a null check. Execute checked
                    // it earlier, but if the worker signs out during the upload this throws inside
                    // finally and the order is not saved.
                    order.ModifyUser = BusinessConsts.Worker.Name;
                    // DateTime.Now is read a second time here, so ModifyDate can be a little later
                    // than UploadTime.
                    order.ModifyDate = DateTime.Now.ToDateTimeString();
                    // The single save writes the upload status, error count, code, message and
                    // time stamps, together with any points set by CalculatePoint, onto the stored
                    // order.
                    await OrderBusiness.Instance.Update<OrderObject>(order);
                }
            }
        }

        /// <summary>
        /// Turns the order into the nested payload the upload API expects: items, each with its
        /// flavors (makes), promotions and item pays, plus order-level pays and promotions. Returns
        /// (true, payload), or (false, message) if building fails.
        /// </summary>
        private Tuple<bool, object> BuildUploadOrder(OrderObject order)
        {
            // Starts as null, and both the try path and the catch path replace it before the
            // return.
            Tuple<bool, object> tuple = (Tuple<bool, object>)null;
            // One try covers the whole build. An exception from any property or list, for example
            // a null order.Items in the foreach, gives the (false, message) result instead of a
            // partial payload.
            try
            {
                // Holds one dictionary per order line, in the same order as order.Items.
                List<Dictionary<string, object>> itemsJson = new List<Dictionary<string, object>>();
                // Unlike the child lists below, order.Items is used without a null check. A null
                // list throws here and is handled by the catch.
                foreach (OrderItem orderItem in order.Items)
                {
                    // The key names are the server's field names and must match exactly; the
                    // values are sent as they are, with no conversion.
                    Dictionary<string, object> itemJson = new Dictionary<string, object>()
          {
            {
              "clientId",
              orderItem.Id
            },
            {
              "clientOrderId",
              orderItem.OrderId
            },
            {
              "tradeNo",
              orderItem.TradeNo
            },
            {
              "orderNo",
              orderItem.OrderNo
            },
            {
              "productId",
              orderItem.ProductId
            },
            {
              "productName",
              orderItem.ProductName
            },
            {
              "shortName",
              orderItem.ShortName
            },
            {
              "specId",
              orderItem.SpecId
            },
            {
              "specName",
              orderItem.SpecName
            },
            {
              "quantity",
              orderItem.Quantity
            },
            {
              "rquantity",
              orderItem.RefundQuantity
            },
            {
              "ramount",
              orderItem.RefundAmount
            },
            {
              "salePrice",
              orderItem.SalePrice
            },
            {
              "price",
              orderItem.Price
            },
            {
              "bargainReason",
              orderItem.BargainReason
            },
            {
              "discountPrice",
              orderItem.DiscountPrice
            },
            {
              "vipPrice",
              orderItem.VipPrice
            },
            {
              "otherPrice",
              orderItem.OtherPrice
            },
            {
              "minPrice",
              orderItem.MinPrice
            },
            {
              "giftQuantity",
              orderItem.GiftQuantity
            },
            {
              "giftAmount",
              orderItem.GiftAmount
            },
            {
              "giftReason",
              orderItem.GiftReason
            },
            {
              "flavorAmount",
              orderItem.FlavorAmount
            },
            {
              "flavorDiscountAmount",
              orderItem.FlavorDiscountAmount
            },
            {
              "flavorReceivableAmount",
              orderItem.FlavorReceivableAmount
            },
            {
              "flavorNames",
              orderItem.FlavorNames
            },
            {
              "amount",
              orderItem.Amount
            },
            {
              "totalAmount",
              orderItem.TotalAmount
            },
            {
              "discountAmount",
              orderItem.DiscountAmount
            },
            {
              "receivableAmount",
              orderItem.ReceivableAmount
            },
            {
              "totalDiscountAmount",
              orderItem.TotalDiscountAmount
            },
            {
              "totalReceivableAmount",
              orderItem.TotalReceivableAmonut
            },
            {
              "discountRate",
              orderItem.DiscountRate
            },
            {
              "totalDiscountRate",
              orderItem.TotalDiscountRate
            },
            {
              "saleDate",
              orderItem.SaleDate
            },
            {
              "finishDate",
              orderItem.FinishDate
            },
            {
              "remark",
              orderItem.Remark
            },
            {
              "itemSource",
              orderItem.ItemSource
            },
            {
              "posNo",
              orderItem.PosNo
            },
            {
              "groupId",
              orderItem.Group
            },
            {
              "parentId",
              orderItem.ParentId
            },
            {
              "scheme",
              orderItem.Scheme
            },
            {
              "rowType",
              orderItem.RowType
            },
            {
              "suitId",
              orderItem.SuitId
            },
            {
              "suitQuantity",
              orderItem.SuitQuantity
            },
            {
              "suitAddPrice",
              orderItem.SuitAddPrice
            },
            {
              "suitAmount",
              orderItem.SuitAmount
            },
            {
              "productType",
              orderItem.ProductType
            },
            {
              "barCode",
              orderItem.BarCode
            },
            {
              "subNo",
              orderItem.SubNo
            },
            {
              "batchNo",
              orderItem.BatchNo
            },
            {
              "productUnitId",
              orderItem.ProductUnitId
            },
            {
              "productUnitName",
              orderItem.ProductUnitName
            },
            {
              "categoryId",
              orderItem.CategoryId
            },
            {
              "categoryName",
              orderItem.CategoryName
            },
            {
              "brandId",
              orderItem.BrandId
            },
            {
              "brandName",
              orderItem.BrandName
            },
            {
              "weightFlag",
              orderItem.WeightFlag
            },
            {
              "weightWay",
              orderItem.WeightWay
            },
            {
              "pointFlag",
              orderItem.PointFlag
            },
            {
              "pointValue",
              orderItem.PointValue
            },
            {
              "stockFlag",
              orderItem.StockFlag
            },
            {
              "batchStockFlag",
              orderItem.BatchStockFlag
            },
            {
              "purchaseTax",
              orderItem.PurchaseTax
            },
            {
              "saleTax",
              orderItem.SaleTax
            },
            {
              "supplierId",
              orderItem.SupplierId
            },
            {
              "supplierName",
              orderItem.SupplierName
            },
            {
              "managerType",
              orderItem.ManagerType
            },
            {
              "salesCode",
              orderItem.SalesCode
            },
            {
              "salesName",
              orderItem.SalesName
            },
            {
              "addPoint",
              orderItem.AddPoint
            },
            {
              "refundPoint",
              orderItem.RefundPoint
            },
            {
              "promotionInfo",
              orderItem.PromotionInfo
            },
            {
              "lyRate",
              orderItem.LyRate
            },
            {
              "orgItemId",
              orderItem.OrgItemId
            },
            {
              "joinType",
              (int) orderItem.JoinType
            },
            {
              "labelAmount",
              orderItem.LabelAmount
            },
            {
              "isPlusPrice",
              orderItem.IsPlusPrice
            },
            {
              "shareCouponLeastCost",
              orderItem.ShareCouponLeastCost
            },
            {
              "couponAmount",
              orderItem.CouponAmount
            },
            {
              "totalReceivableRemoveCouponAmount",
              orderItem.TotalReceivableRemoveCouponAmount
            },
            {
              "totalReceivableRemoveCouponLeastCost",
              orderItem.TotalReceivableRemoveCouponLeastCost
            },
            {
              "realPayAmount",
              orderItem.RealPayAmount
            },
            {
              "shareMemberId",
              orderItem.ShareMemberId
            }
          };
                    // Each child list is always present in the output, and is empty when the
                    // source list is null or empty.
                    List<Dictionary<string, object>> makesJson = new List<Dictionary<string, object>>();
                    // A null list and an empty list both give an empty makes list, so the key is
                    // always present.
                    if (orderItem.Flavors != null && orderItem.Flavors.Count > 0)
                    {
                        foreach (FlavorItem flavor in orderItem.Flavors)
                        {
                            // One entry per flavor. The refund quantity goes under the key
                            // "refund", and the item link goes under clientOrderItemId.
                            Dictionary<string, object> makeJson = new Dictionary<string, object>()
              {
                {
                  "clientId",
                  flavor.Id
                },
                {
                  "clientOrderId",
                  flavor.OrderId
                },
                {
                  "tradeNo",
                  flavor.TradeNo
                },
                {
                  "clientOrderItemId",
                  flavor.ItemId
                },
                {
                  "makeId",
                  flavor.MakeId
                },
                {
                  "code",
                  flavor.Code
                },
                {
                  "name",
                  flavor.Name
                },
                {
                  "qtyFlag",
                  flavor.QtyFlag
                },
                {
                  "quantity",
                  flavor.Quantity
                },
                {
                  "refund",
                  flavor.RefundQuantity
                },
                {
                  "salePrice",
                  flavor.SalePrice
                },
                {
                  "price",
                  flavor.Price
                },
                {
                  "type",
                  flavor.Type
                },
                {
                  "isRadio",
                  flavor.IsRadio
                },
                {
                  "finishDate",
                  flavor.FinishDate
                },
                {
                  "groupId",
                  flavor.Group
                },
                {
                  "amount",
                  flavor.Amount
                },
                {
                  "discountAmount",
                  flavor.DiscountAmount
                },
                {
                  "discountRate",
                  flavor.DiscountRate
                },
                {
                  "receivableAmount",
                  flavor.ReceivableAmount
                },
                {
                  "hand",
                  flavor.Hand
                },
                {
                  "baseQuantity",
                  flavor.BaseQuantity
                },
                {
                  "description",
                  flavor.Description
                }
              };
                            // Entries keep the order of orderItem.Flavors.
                            makesJson.Add(makeJson);
                        }
                    }
                    // The item's flavors are sent under the key "makes".
                    itemJson["makes"] = makesJson;
                    // These are the line-level promotions. They are kept apart from the
                    // order-level promotions built after the item loop.
                    List<Dictionary<string, object>> itemPromotionsJson = new List<Dictionary<string, object>>();
                    if (orderItem.Promotions != null && orderItem.Promotions.Count > 0)
                    {
                        foreach (PromotionItem promotion in orderItem.Promotions)
                        {
                            // Line promotions carry clientOrderItemId and relationId. The
                            // order-level promotion entries below use the same keys without these
                            // two.
                            Dictionary<string, object> itemPromotionJson = new Dictionary<string, object>()
              {
                {
                  "clientId",
                  promotion.Id
                },
                {
                  "clientOrderId",
                  promotion.OrderId
                },
                {
                  "tradeNo",
                  promotion.TradeNo
                },
                {
                  "clientOrderItemId",
                  promotion.ItemId
                },
                {
                  "onlineFlag",
                  promotion.OnlineFlag
                },
                {
                  "promotionType",
                  promotion.PromotionType
                },
                {
                  "scheduleId",
                  promotion.ScheduleId
                },
                {
                  "scheduleSn",
                  promotion.ScheduleSn
                },
                {
                  "promotionId",
                  promotion.PromotionId
                },
                {
                  "promotionSn",
                  promotion.PromotionSn
                },
                {
                  "promotionMode",
                  promotion.PromotionMode
                },
                {
                  "scopeType",
                  promotion.ScopeType
                },
                {
                  "promotionPlan",
                  promotion.PromotionPlan
                },
                {
                  "amount",
                  promotion.Amount
                },
                {
                  "discountAmount",
                  promotion.DiscountAmount
                },
                {
                  "receivableAmount",
                  promotion.ReceivableAmount
                },
                {
                  "discountRate",
                  promotion.DiscountRate
                },
                {
                  "enabled",
                  promotion.Enabled
                },
                {
                  "couponId",
                  promotion.CouponId
                },
                {
                  "couponNo",
                  promotion.CouponNo
                },
                {
                  "couponName",
                  promotion.CouponName
                },
                {
                  "finishDate",
                  promotion.FinishDate
                },
                {
                  "relationId",
                  promotion.RelationId
                }
              };
                            // Entries keep the order of orderItem.Promotions.
                            itemPromotionsJson.Add(itemPromotionJson);
                        }
                    }
                    // Set even when the list is empty, so the server always receives the
                    // promotions key on each item.
                    itemJson["promotions"] = itemPromotionsJson;
                    // Holds the shares of a payment that fall on this line.
                    List<Dictionary<string, object>> itemPaysJson = new List<Dictionary<string, object>>();
                    // A null list and an empty list both give an empty itemPays list.
                    if (orderItem.ItemPayList != null && orderItem.ItemPayList.Count > 0)
                    {
                        foreach (OrderItemPay itemPay in orderItem.ItemPayList)
                        {
                            // The store fields come from the order, and the product and spec names
                            // come from the line. Only the ids, coupon data and amounts come from
                            // the pay record itself.
                            Dictionary<string, object> itemPayJson = new Dictionary<string, object>()
              {
                {
                  "clientId",
                  itemPay.Id
                },
                {
                  "clientOrderId",
                  itemPay.OrderId
                },
                {
                  "tradeNo",
                  itemPay.TradeNo
                },
                {
                  "clientOrderItemId",
                  itemPay.ItemId
                },
                {
                  "clientPayId",
                  itemPay.PayId
                },
                {
                  "no",
                  itemPay.No
                },
                {
                  "name",
                  itemPay.Name
                },
                {
                  "storeId",
                  order.StoreId
                },
                {
                  "storeNo",
                  order.StoreNo
                },
                {
                  "storeName",
                  order.StoreName
                },
                {
                  "productId",
                  itemPay.ProductId
                },
                {
                  "productName",
                  orderItem.ProductName
                },
                {
                  "specId",
                  itemPay.SpecId
                },
                {
                  "specName",
                  orderItem.SpecName
                },
                {
                  "couponId",
                  itemPay.CouponId
                },
                {
                  "couponNo",
                  itemPay.CouponNo
                },
                {
                  "couponName",
                  itemPay.CouponName
                },
                {
                  "faceAmount",
                  itemPay.FaceAmount
                },
                {
                  "shareCouponLeastCost",
                  itemPay.ShareCouponLeastCost
                },
                {
                  "shareAmount",
                  itemPay.ShareAmount
                },
                {
                  "refundAmount",
                  itemPay.RefundAmount
                },
                {
                  "finishDate",
                  itemPay.FinishDate
                }
              };
                            // Entries keep the order of orderItem.ItemPayList.
                            itemPaysJson.Add(itemPayJson);
                        }
                    }
                    // Set even when the list is empty, so the itemPays key is always on each item.
                    itemJson["itemPays"] = itemPaysJson;
                    // The item is added only after makes, promotions and itemPays are attached, so
                    // every item in the payload carries all three keys.
                    itemsJson.Add(itemJson);
                }
                // Built once for the whole order, after every item is done.
                List<Dictionary<string, object>> promotionsJson = new List<Dictionary<string, object>>();
                // A null list and an empty list both give an empty promotions list at the top
                // level.
                if (order.Promotions != null && order.Promotions.Count > 0)
                {
                    // Each order-level promotion becomes one entry with the keys listed below.
                    foreach (PromotionOrder promotion in order.Promotions)
                    {
                        // This has the same keys as the line promotion entries except
                        // clientOrderItemId and relationId, because these promotions apply to the
                        // whole order.
                        Dictionary<string, object> dictionary = new Dictionary<string, object>()
            {
              {
                "clientId",
                promotion.Id
              },
              {
                "clientOrderId",
                promotion.OrderId
              },
              {
                "tradeNo",
                promotion.TradeNo
              },
              {
                "onlineFlag",
                promotion.OnlineFlag
              },
              {
                "promotionType",
                promotion.PromotionType
              },
              {
                "scheduleId",
                promotion.ScheduleId
              },
              {
                "scheduleSn",
                promotion.ScheduleSn
              },
              {
                "promotionId",
                promotion.PromotionId
              },
              {
                "promotionSn",
                promotion.PromotionSn
              },
              {
                "promotionMode",
                promotion.PromotionMode
              },
              {
                "scopeType",
                promotion.ScopeType
              },
              {
                "promotionPlan",
                promotion.PromotionPlan
              },
              {
                "amount",
                promotion.Amount
              },
              {
                "discountAmount",
                promotion.DiscountAmount
              },
              {
                "receivableAmount",
                promotion.ReceivableAmount
              },
              {
                "discountRate",
                promotion.DiscountRate
              },
              {
                "enabled",
                promotion.Enabled
              },
              {
                "couponId",
                promotion.CouponId
              },
              {
                "couponNo",
                promotion.CouponNo
              },
              {
                "couponName",
                promotion.CouponName
              },
              {
                "finishDate",
                promotion.FinishDate
              }
            };
                        // Entries keep the order of order.Promotions.
                        promotionsJson.Add(dictionary);
                    }
                }
                // Holds the order's payment records, one entry per payment.
                List<Dictionary<string, object>> paysJson = new List<Dictionary<string, object>>();
                // A null list and an empty list both give an empty pays list.
                if (order.Pays != null && order.Pays.Count > 0)
                {
                    // Each payment becomes one entry, in the order of order.Pays.
                    foreach (OrderPay pay in order.Pays)
                    {
                        // Along with amounts and payment numbers, each entry carries the card's
                        // balance and points before and after, and the shift the payment was taken
                        // in.
                        Dictionary<string, object> dictionary = new Dictionary<string, object>()
            {
              {
                "clientId",
                pay.Id
              },
              {
                "clientOrderId",
                pay.OrderId
              },
              {
                "tradeNo",
                pay.TradeNo
              },
              {
                "orderNo",
                pay.OrderNo
              },
              {
                "no",
                pay.No
              },
              {
                "name",
                pay.Name
              },
              {
                "amount",
                pay.Amount
              },
              {
                "inputAmount",
                pay.InputAmount
              },
              {
                "faceAmount",
                pay.FaceAmount
              },
              {
                "paidAmount",
                pay.PaidAmount
              },
              {
                "overAmount",
                pay.OverAmount
              },
              {
                "changeAmount",
                pay.ChangeAmount
              },
              {
                "platformDiscount",
                pay.PlatformDiscount
              },
              {
                "platformPaid",
                pay.PlatformPaid
              },
              {
                "payNo",
                pay.PayNo
              },
              {
                "prePayNo",
                pay.PrePayNo
              },
              {
                "channelNo",
                pay.ChannelNo
              },
              {
                "voucherNo",
                pay.VoucherNo
              },
              {
                "status",
                pay.Status
              },
              {
                "statusDesc",
                pay.StatusDesc
              },
              {
                "subscribe",
                pay.Subscribe
              },
              {
                "useConfirmed",
                pay.UseConfirmed
              },
              {
                "accountName",
                pay.AccountName
              },
              {
                "bankType",
                pay.BankType
              },
              {
                "memo",
                pay.Memo
              },
              {
                "payTime",
                pay.PayTime
              },
              {
                "finishDate",
                pay.FinishDate
              },
              {
                "payChannel",
                pay.PayChannel
              },
              {
                "pointFlag",
                pay.PointFlag
              },
              {
                "incomeFlag",
                pay.IncomeFlag
              },
              {
                "cardNo",
                pay.CardNo
              },
              {
                "cardPreAmount",
                pay.CardPreAmount
              },
              {
                "cardAftAmount",
                pay.CardAftAmount
              },
              {
                "cardChangeAmount",
                pay.CardChangeAmount
              },
              {
                "cardPrePoint",
                pay.CardPrePoint
              },
              {
                "cardChangePoint",
                pay.CardChangePoint
              },
              {
                "cardAftPoint",
                pay.CardAftPoint
              },
              {
                "memberMobileNo",
                pay.MemberMobileNo
              },
              {
                "cardFaceNo",
                pay.CardFaceNo
              },
              {
                "shiftId",
                pay.ShiftId
              },
              {
                "shiftNo",
                pay.ShiftNo
              },
              {
                "shiftName",
                pay.ShiftName
              },
              {
                "couponId",
                pay.CouponId
              },
              {
                "couponNo",
                pay.CouponNo
              },
              {
                "couponName",
                pay.CouponName
              },
              {
                "couponLeastCost",
                pay.CouponLeastCost
              }
            };
                        // Each finished payment entry is appended after its dictionary is
                        // complete.
                        paysJson.Add(dictionary);
                    }
                }
                // An anonymous type, so the property names here become the top-level JSON field
                // names.
                object orderJson = new
                {
                    clientId = order.Id,
                    storeId = order.StoreId,
                    storeNo = order.StoreNo,
                    storeName = order.StoreName,
                    orderId = order.ObjectId,
                    tradeNo = order.TradeNo,
                    orderNo = order.OrderNo,
                    workerNo = order.WorkerNo,
                    workerName = order.WorkerName,
                    posNo = order.PosNo,
                    deviceName = order.DeviceName,
                    macAddress = order.MacAddress,
                    ipAddress = order.IpAddress,
                    salesCode = order.SalesCode,
                    salesName = order.SalesName,
                    tableNo = order.TableNo,
                    tableName = order.TableName,
                    people = order.People,
                    shiftId = order.ShiftId,
                    shiftNo = order.ShiftNo,
                    shiftName = order.ShiftName,
                    saleDate = order.SaleDate,
                    finishDate = order.FinishDate,
                    weeker = order.Weeker,
                    weather = order.Weather,
                    totalQuantity = order.TotalQuantity,
                    itemCount = order.ItemCount,
                    payCount = order.PayCount,
                    amount = order.Amount,
                    discountAmount = order.DiscountAmount,
                    receivableAmount = order.ReceivableAmount,
                    paidAmount = order.PaidAmount,
                    receivedAmount = order.ReceivedAmount,
                    malingAmount = order.MalingAmount,
                    changeAmount = order.ChangeAmount,
                    invoicedAmount = order.InvoicedAmount,
                    overAmount = order.OverAmount,
                    isMember = order.IsMember,
                    memberName = order.MemberName,
                    memberMobileNo = order.MemberMobileNo,
                    memberNo = order.MemberNo,
                    memberId = order.MemberId,
                    cardFaceNo = order.CardFaceNo,
                    prePoint = order.PrePoint,
                    addPoint = order.AddPoint,
                    aftPoint = order.AftPoint,
                    remark = order.Remark,
                    discountRate = order.DiscountRate,
                    postWay = order.PostWay,
                    orderSource = order.OrderSource,
                    orderStatus = order.OrderStatus == OrderStatus.PartRefund ? OrderStatus.Refund : order.OrderStatus,
                    paymentStatus = order.PaymentStatus,
                    orgTradeNo = order.OrgTradeNo,
                    refundCause = order.RefundCause,
                    receivableRemoveCouponAmount = order.ReceivableRemoveCouponAmount,
                    isPlus = order.IsPlus,
                    freightAmount = order.FreightAmount,
                    realPayAmount = order.RealPayAmount,
                    items = itemsJson,
                    pays = paysJson,
                    promotions = promotionsJson
                };
                // In the payload built above, orderStatus sends PartRefund as Refund and passes
                // every other status unchanged. clientId is the local Id, while orderId carries
                // ObjectId.
                tuple = new Tuple<bool, object>(true, orderJson);
            }
            catch (Exception ex)
            {
                // The message goes into Item2 in place of a payload. DoUpload checks only Item1.
                tuple = new Tuple<bool, object>(false, "组装订单上传信息异常");
                // The exception itself is logged here, because the returned tuple carries only the
                // fixed message.
                LogUtil.Error(ex, "组装订单上传信息异常");
            }
            // Never null when returned: both the try path and the catch path assign the tuple.
            return tuple;
        }
    }
}
