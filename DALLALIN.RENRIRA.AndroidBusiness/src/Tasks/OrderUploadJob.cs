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

        public override async Task Execute()
        {
            bool started = false;
            try
            {
                if (!BusinessConsts.Online)
                    return;
                if (BusinessConsts.Worker == null)
                    return;
                // Static flag shared by all instances; it is only cleared by the run that set it,
                // through started.
                if (OrderUploadJob.isRunning)
                    return;
                OrderUploadJob.isRunning = true;
                started = true;
                // Example: with the flag false, runs 1 to 30 only raise the counter from 0 to 30.
                // The next run sees 30, uploads, and resets the counter to 0.
                if (!BusinessConsts.UploadData4Order && OrderUploadJob.noUploadCount < 30)
                {
                    ++OrderUploadJob.noUploadCount;
                }
                else
                {
                    await this.UploadOrder(5);
                    // Reached only if UploadOrder returns normally, which it always does because
                    // it catches its own errors, so the counter resets after every upload attempt.
                    OrderUploadJob.noUploadCount = 0;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "上传订单任务发生异常");
            }
            finally
            {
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
            try
            {
                // The filter runs before the limit, so the whole set of pending rows is loaded
                // into memory each time.
                List<OrderObject> list = await OrderBusiness.Instance.Query<OrderObject>(x => x.UploadStatus == 0);
                // OrderBy is stable, so orders with the same error count keep the order the query
                // returned them in.
                list = [.. list.OrderBy(x => x.UploadErrors).Take(limit)];
                if (list != null && list.Count > 0)
                {
                    foreach (OrderObject order in list)
                    {
                        // Orders with no tenant id are logged and skipped, and their error count is
                        // raised so they do not keep taking the first slots.
                        if (string.IsNullOrWhiteSpace(order.TenantId))
                        {
                            LogUtil.Error("订单租户ID为空！" + JsonUtils.Serialize(order), (Type)null);
                            ++order.UploadErrors;
                            await OrderBusiness.Instance.Update<OrderObject>(order);
                        }
                        else
                        {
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
                LogUtil.Error(ex, "上传销售订单任务发生异常");
            }
        }

        /// <summary>
        /// The passed order is only used for its Id. The full order is rebuilt with items, pays and
        /// promotions, and that rebuilt order is what gets updated and saved.
        /// </summary>
        private async Task DoUpload(OrderObject order)
        {
            try
            {
                order = await OrderBusiness.Instance.BuilderOrderObject(order.Id);
                // If the rebuilt order is null, nothing is sent and nothing is saved.
                if (order != null)
                {
                    // Points are calculated only for member orders that have no positive points
                    // yet, so points already set are never recalculated.
                    if (order.AddPoint <= 0M)
                    {
                        if (!string.IsNullOrWhiteSpace(order.MemberId))
                            await OrderBusiness.Instance.CalculatePoint(order);
                    }

                    Tuple<bool, object> tuple = this.BuildUploadOrder(order);
                    // When building the payload fails, the order is still saved with a new time
                    // stamp but no new error count or code, so it stays pending.
                    if (tuple.Item1)
                    {
                        CommonApi commonApi = new CommonApi();
                        UploadOrderResponse rs = await commonApi.UploadOrder(tuple.Item2);
                        string status = ((UploadResponse)rs).Status;
                        string msg = ((UploadResponse)rs).Msg;
                        string serverId = ((UploadResponse)rs).ServerId;
                        // Status is compared as a string: "0" means success and stores the server
                        // id, "1" and "2" add one error, and any other value changes only the code
                        // and message.
                        switch (status)
                        {
                            case "0":
                                order.ServerId = serverId;
                                order.UploadStatus = 1;
                                break;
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
                        order.UploadMessage = msg;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "上传销售订单任务-doUpload发生异常");
                // Guarded because the rebuild call itself may throw before the order is set.
                if (order != null)
                {
                    ++order.UploadErrors;
                    // "-1" marks a local exception, kept apart from the codes the server returns.
                    order.UploadCode = "-1";
                    order.UploadMessage = "上传销售订单发生异常";
                }
            }
            finally
            {
                if (order != null)
                {
                    // The time stamps are in local time, formatted by the project's
                    // ToDateTimeString.
                    order.UploadTime = DateTime.Now.ToDateTimeString();
                    // This reads BusinessConsts.Worker.Name without a null check. Execute checked
                    // it earlier, but if the worker signs out during the upload this throws inside
                    // finally and the order is not saved.
                    order.ModifyUser = BusinessConsts.Worker.Name;
                    order.ModifyDate = DateTime.Now.ToDateTimeString();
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
            Tuple<bool, object> tuple = (Tuple<bool, object>)null;
            try
            {
                List<Dictionary<string, object>> dictionaryList1 = new List<Dictionary<string, object>>();
                foreach (OrderItem orderItem in order.Items)
                {
                    // The key names are the server's field names and must match exactly; the
                    // values are sent as they are, with no conversion.
                    Dictionary<string, object> dictionary1 = new Dictionary<string, object>()
          {
            {
              "clientId",
              (object) orderItem.Id
            },
            {
              "clientOrderId",
              (object) orderItem.OrderId
            },
            {
              "tradeNo",
              (object) orderItem.TradeNo
            },
            {
              "orderNo",
              (object) orderItem.OrderNo
            },
            {
              "productId",
              (object) orderItem.ProductId
            },
            {
              "productName",
              (object) orderItem.ProductName
            },
            {
              "shortName",
              (object) orderItem.ShortName
            },
            {
              "specId",
              (object) orderItem.SpecId
            },
            {
              "specName",
              (object) orderItem.SpecName
            },
            {
              "quantity",
              (object) orderItem.Quantity
            },
            {
              "rquantity",
              (object) orderItem.RefundQuantity
            },
            {
              "ramount",
              (object) orderItem.RefundAmount
            },
            {
              "salePrice",
              (object) orderItem.SalePrice
            },
            {
              "price",
              (object) orderItem.Price
            },
            {
              "bargainReason",
              (object) orderItem.BargainReason
            },
            {
              "discountPrice",
              (object) orderItem.DiscountPrice
            },
            {
              "vipPrice",
              (object) orderItem.VipPrice
            },
            {
              "otherPrice",
              (object) orderItem.OtherPrice
            },
            {
              "minPrice",
              (object) orderItem.MinPrice
            },
            {
              "giftQuantity",
              (object) orderItem.GiftQuantity
            },
            {
              "giftAmount",
              (object) orderItem.GiftAmount
            },
            {
              "giftReason",
              (object) orderItem.GiftReason
            },
            {
              "flavorAmount",
              (object) orderItem.FlavorAmount
            },
            {
              "flavorDiscountAmount",
              (object) orderItem.FlavorDiscountAmount
            },
            {
              "flavorReceivableAmount",
              (object) orderItem.FlavorReceivableAmount
            },
            {
              "flavorNames",
              (object) orderItem.FlavorNames
            },
            {
              "amount",
              (object) orderItem.Amount
            },
            {
              "totalAmount",
              (object) orderItem.TotalAmount
            },
            {
              "discountAmount",
              (object) orderItem.DiscountAmount
            },
            {
              "receivableAmount",
              (object) orderItem.ReceivableAmount
            },
            {
              "totalDiscountAmount",
              (object) orderItem.TotalDiscountAmount
            },
            {
              "totalReceivableAmount",
              (object) orderItem.TotalReceivableAmonut
            },
            {
              "discountRate",
              (object) orderItem.DiscountRate
            },
            {
              "totalDiscountRate",
              (object) orderItem.TotalDiscountRate
            },
            {
              "saleDate",
              (object) orderItem.SaleDate
            },
            {
              "finishDate",
              (object) orderItem.FinishDate
            },
            {
              "remark",
              (object) orderItem.Remark
            },
            {
              "itemSource",
              (object) orderItem.ItemSource
            },
            {
              "posNo",
              (object) orderItem.PosNo
            },
            {
              "groupId",
              (object) orderItem.Group
            },
            {
              "parentId",
              (object) orderItem.ParentId
            },
            {
              "scheme",
              (object) orderItem.Scheme
            },
            {
              "rowType",
              (object) orderItem.RowType
            },
            {
              "suitId",
              (object) orderItem.SuitId
            },
            {
              "suitQuantity",
              (object) orderItem.SuitQuantity
            },
            {
              "suitAddPrice",
              (object) orderItem.SuitAddPrice
            },
            {
              "suitAmount",
              (object) orderItem.SuitAmount
            },
            {
              "productType",
              (object) orderItem.ProductType
            },
            {
              "barCode",
              (object) orderItem.BarCode
            },
            {
              "subNo",
              (object) orderItem.SubNo
            },
            {
              "batchNo",
              (object) orderItem.BatchNo
            },
            {
              "productUnitId",
              (object) orderItem.ProductUnitId
            },
            {
              "productUnitName",
              (object) orderItem.ProductUnitName
            },
            {
              "categoryId",
              (object) orderItem.CategoryId
            },
            {
              "categoryName",
              (object) orderItem.CategoryName
            },
            {
              "brandId",
              (object) orderItem.BrandId
            },
            {
              "brandName",
              (object) orderItem.BrandName
            },
            {
              "weightFlag",
              (object) orderItem.WeightFlag
            },
            {
              "weightWay",
              (object) orderItem.WeightWay
            },
            {
              "pointFlag",
              (object) orderItem.PointFlag
            },
            {
              "pointValue",
              (object) orderItem.PointValue
            },
            {
              "stockFlag",
              (object) orderItem.StockFlag
            },
            {
              "batchStockFlag",
              (object) orderItem.BatchStockFlag
            },
            {
              "purchaseTax",
              (object) orderItem.PurchaseTax
            },
            {
              "saleTax",
              (object) orderItem.SaleTax
            },
            {
              "supplierId",
              (object) orderItem.SupplierId
            },
            {
              "supplierName",
              (object) orderItem.SupplierName
            },
            {
              "managerType",
              (object) orderItem.ManagerType
            },
            {
              "salesCode",
              (object) orderItem.SalesCode
            },
            {
              "salesName",
              (object) orderItem.SalesName
            },
            {
              "addPoint",
              (object) orderItem.AddPoint
            },
            {
              "refundPoint",
              (object) orderItem.RefundPoint
            },
            {
              "promotionInfo",
              (object) orderItem.PromotionInfo
            },
            {
              "lyRate",
              (object) orderItem.LyRate
            },
            {
              "orgItemId",
              (object) orderItem.OrgItemId
            },
            {
              "joinType",
              (object) (int) orderItem.JoinType
            },
            {
              "labelAmount",
              (object) orderItem.LabelAmount
            },
            {
              "isPlusPrice",
              (object) orderItem.IsPlusPrice
            },
            {
              "shareCouponLeastCost",
              (object) orderItem.ShareCouponLeastCost
            },
            {
              "couponAmount",
              (object) orderItem.CouponAmount
            },
            {
              "totalReceivableRemoveCouponAmount",
              (object) orderItem.TotalReceivableRemoveCouponAmount
            },
            {
              "totalReceivableRemoveCouponLeastCost",
              (object) orderItem.TotalReceivableRemoveCouponLeastCost
            },
            {
              "realPayAmount",
              (object) orderItem.RealPayAmount
            },
            {
              "shareMemberId",
              (object) orderItem.ShareMemberId
            }
          };
                    // Each child list is always present in the output, and is empty when the
                    // source list is null or empty.
                    List<Dictionary<string, object>> dictionaryList2 = new List<Dictionary<string, object>>();
                    if (orderItem.Flavors != null && orderItem.Flavors.Count > 0)
                    {
                        foreach (FlavorItem flavor in orderItem.Flavors)
                        {
                            Dictionary<string, object> dictionary2 = new Dictionary<string, object>()
              {
                {
                  "clientId",
                  (object) flavor.Id
                },
                {
                  "clientOrderId",
                  (object) flavor.OrderId
                },
                {
                  "tradeNo",
                  (object) flavor.TradeNo
                },
                {
                  "clientOrderItemId",
                  (object) flavor.ItemId
                },
                {
                  "makeId",
                  (object) flavor.MakeId
                },
                {
                  "code",
                  (object) flavor.Code
                },
                {
                  "name",
                  (object) flavor.Name
                },
                {
                  "qtyFlag",
                  (object) flavor.QtyFlag
                },
                {
                  "quantity",
                  (object) flavor.Quantity
                },
                {
                  "refund",
                  (object) flavor.RefundQuantity
                },
                {
                  "salePrice",
                  (object) flavor.SalePrice
                },
                {
                  "price",
                  (object) flavor.Price
                },
                {
                  "type",
                  (object) flavor.Type
                },
                {
                  "isRadio",
                  (object) flavor.IsRadio
                },
                {
                  "finishDate",
                  (object) flavor.FinishDate
                },
                {
                  "groupId",
                  (object) flavor.Group
                },
                {
                  "amount",
                  (object) flavor.Amount
                },
                {
                  "discountAmount",
                  (object) flavor.DiscountAmount
                },
                {
                  "discountRate",
                  (object) flavor.DiscountRate
                },
                {
                  "receivableAmount",
                  (object) flavor.ReceivableAmount
                },
                {
                  "hand",
                  (object) flavor.Hand
                },
                {
                  "baseQuantity",
                  (object) flavor.BaseQuantity
                },
                {
                  "description",
                  (object) flavor.Description
                }
              };
                            dictionaryList2.Add(dictionary2);
                        }
                    }
                    // The item's flavors are sent under the key "makes".
                    dictionary1["makes"] = dictionaryList2;
                    List<Dictionary<string, object>> dictionaryList3 = new List<Dictionary<string, object>>();
                    if (orderItem.Promotions != null && orderItem.Promotions.Count > 0)
                    {
                        foreach (PromotionItem promotion in orderItem.Promotions)
                        {
                            Dictionary<string, object> dictionary3 = new Dictionary<string, object>()
              {
                {
                  "clientId",
                  (object) promotion.Id
                },
                {
                  "clientOrderId",
                  (object) promotion.OrderId
                },
                {
                  "tradeNo",
                  (object) promotion.TradeNo
                },
                {
                  "clientOrderItemId",
                  (object) promotion.ItemId
                },
                {
                  "onlineFlag",
                  (object) promotion.OnlineFlag
                },
                {
                  "promotionType",
                  (object) promotion.PromotionType
                },
                {
                  "scheduleId",
                  (object) promotion.ScheduleId
                },
                {
                  "scheduleSn",
                  (object) promotion.ScheduleSn
                },
                {
                  "promotionId",
                  (object) promotion.PromotionId
                },
                {
                  "promotionSn",
                  (object) promotion.PromotionSn
                },
                {
                  "promotionMode",
                  (object) promotion.PromotionMode
                },
                {
                  "scopeType",
                  (object) promotion.ScopeType
                },
                {
                  "promotionPlan",
                  (object) promotion.PromotionPlan
                },
                {
                  "amount",
                  (object) promotion.Amount
                },
                {
                  "discountAmount",
                  (object) promotion.DiscountAmount
                },
                {
                  "receivableAmount",
                  (object) promotion.ReceivableAmount
                },
                {
                  "discountRate",
                  (object) promotion.DiscountRate
                },
                {
                  "enabled",
                  (object) promotion.Enabled
                },
                {
                  "couponId",
                  (object) promotion.CouponId
                },
                {
                  "couponNo",
                  (object) promotion.CouponNo
                },
                {
                  "couponName",
                  (object) promotion.CouponName
                },
                {
                  "finishDate",
                  (object) promotion.FinishDate
                },
                {
                  "relationId",
                  (object) promotion.RelationId
                }
              };
                            dictionaryList3.Add(dictionary3);
                        }
                    }
                    dictionary1["promotions"] = dictionaryList3;
                    List<Dictionary<string, object>> dictionaryList4 = new List<Dictionary<string, object>>();
                    if (orderItem.ItemPayList != null && orderItem.ItemPayList.Count > 0)
                    {
                        foreach (OrderItemPay itemPay in orderItem.ItemPayList)
                        {
                            Dictionary<string, object> dictionary4 = new Dictionary<string, object>()
              {
                {
                  "clientId",
                  (object) itemPay.Id
                },
                {
                  "clientOrderId",
                  (object) itemPay.OrderId
                },
                {
                  "tradeNo",
                  (object) itemPay.TradeNo
                },
                {
                  "clientOrderItemId",
                  (object) itemPay.ItemId
                },
                {
                  "clientPayId",
                  (object) itemPay.PayId
                },
                {
                  "no",
                  (object) itemPay.No
                },
                {
                  "name",
                  (object) itemPay.Name
                },
                {
                  "storeId",
                  (object) order.StoreId
                },
                {
                  "storeNo",
                  (object) order.StoreNo
                },
                {
                  "storeName",
                  (object) order.StoreName
                },
                {
                  "productId",
                  (object) itemPay.ProductId
                },
                {
                  "productName",
                  (object) orderItem.ProductName
                },
                {
                  "specId",
                  (object) itemPay.SpecId
                },
                {
                  "specName",
                  (object) orderItem.SpecName
                },
                {
                  "couponId",
                  (object) itemPay.CouponId
                },
                {
                  "couponNo",
                  (object) itemPay.CouponNo
                },
                {
                  "couponName",
                  (object) itemPay.CouponName
                },
                {
                  "faceAmount",
                  (object) itemPay.FaceAmount
                },
                {
                  "shareCouponLeastCost",
                  (object) itemPay.ShareCouponLeastCost
                },
                {
                  "shareAmount",
                  (object) itemPay.ShareAmount
                },
                {
                  "refundAmount",
                  (object) itemPay.RefundAmount
                },
                {
                  "finishDate",
                  (object) itemPay.FinishDate
                }
              };
                            dictionaryList4.Add(dictionary4);
                        }
                    }
                    dictionary1["itemPays"] = dictionaryList4;
                    dictionaryList1.Add(dictionary1);
                }
                List<Dictionary<string, object>> dictionaryList5 = new List<Dictionary<string, object>>();
                if (order.Promotions != null && order.Promotions.Count > 0)
                {
                    foreach (PromotionOrder promotion in order.Promotions)
                    {
                        Dictionary<string, object> dictionary = new Dictionary<string, object>()
            {
              {
                "clientId",
                (object) promotion.Id
              },
              {
                "clientOrderId",
                (object) promotion.OrderId
              },
              {
                "tradeNo",
                (object) promotion.TradeNo
              },
              {
                "onlineFlag",
                (object) promotion.OnlineFlag
              },
              {
                "promotionType",
                (object) promotion.PromotionType
              },
              {
                "scheduleId",
                (object) promotion.ScheduleId
              },
              {
                "scheduleSn",
                (object) promotion.ScheduleSn
              },
              {
                "promotionId",
                (object) promotion.PromotionId
              },
              {
                "promotionSn",
                (object) promotion.PromotionSn
              },
              {
                "promotionMode",
                (object) promotion.PromotionMode
              },
              {
                "scopeType",
                (object) promotion.ScopeType
              },
              {
                "promotionPlan",
                (object) promotion.PromotionPlan
              },
              {
                "amount",
                (object) promotion.Amount
              },
              {
                "discountAmount",
                (object) promotion.DiscountAmount
              },
              {
                "receivableAmount",
                (object) promotion.ReceivableAmount
              },
              {
                "discountRate",
                (object) promotion.DiscountRate
              },
              {
                "enabled",
                (object) promotion.Enabled
              },
              {
                "couponId",
                (object) promotion.CouponId
              },
              {
                "couponNo",
                (object) promotion.CouponNo
              },
              {
                "couponName",
                (object) promotion.CouponName
              },
              {
                "finishDate",
                (object) promotion.FinishDate
              }
            };
                        dictionaryList5.Add(dictionary);
                    }
                }
                List<Dictionary<string, object>> dictionaryList6 = new List<Dictionary<string, object>>();
                if (order.Pays != null && order.Pays.Count > 0)
                {
                    foreach (OrderPay pay in order.Pays)
                    {
                        Dictionary<string, object> dictionary = new Dictionary<string, object>()
            {
              {
                "clientId",
                (object) pay.Id
              },
              {
                "clientOrderId",
                (object) pay.OrderId
              },
              {
                "tradeNo",
                (object) pay.TradeNo
              },
              {
                "orderNo",
                (object) pay.OrderNo
              },
              {
                "no",
                (object) pay.No
              },
              {
                "name",
                (object) pay.Name
              },
              {
                "amount",
                (object) pay.Amount
              },
              {
                "inputAmount",
                (object) pay.InputAmount
              },
              {
                "faceAmount",
                (object) pay.FaceAmount
              },
              {
                "paidAmount",
                (object) pay.PaidAmount
              },
              {
                "overAmount",
                (object) pay.OverAmount
              },
              {
                "changeAmount",
                (object) pay.ChangeAmount
              },
              {
                "platformDiscount",
                (object) pay.PlatformDiscount
              },
              {
                "platformPaid",
                (object) pay.PlatformPaid
              },
              {
                "payNo",
                (object) pay.PayNo
              },
              {
                "prePayNo",
                (object) pay.PrePayNo
              },
              {
                "channelNo",
                (object) pay.ChannelNo
              },
              {
                "voucherNo",
                (object) pay.VoucherNo
              },
              {
                "status",
                (object) pay.Status
              },
              {
                "statusDesc",
                (object) pay.StatusDesc
              },
              {
                "subscribe",
                (object) pay.Subscribe
              },
              {
                "useConfirmed",
                (object) pay.UseConfirmed
              },
              {
                "accountName",
                (object) pay.AccountName
              },
              {
                "bankType",
                (object) pay.BankType
              },
              {
                "memo",
                (object) pay.Memo
              },
              {
                "payTime",
                (object) pay.PayTime
              },
              {
                "finishDate",
                (object) pay.FinishDate
              },
              {
                "payChannel",
                (object) pay.PayChannel
              },
              {
                "pointFlag",
                (object) pay.PointFlag
              },
              {
                "incomeFlag",
                (object) pay.IncomeFlag
              },
              {
                "cardNo",
                (object) pay.CardNo
              },
              {
                "cardPreAmount",
                (object) pay.CardPreAmount
              },
              {
                "cardAftAmount",
                (object) pay.CardAftAmount
              },
              {
                "cardChangeAmount",
                (object) pay.CardChangeAmount
              },
              {
                "cardPrePoint",
                (object) pay.CardPrePoint
              },
              {
                "cardChangePoint",
                (object) pay.CardChangePoint
              },
              {
                "cardAftPoint",
                (object) pay.CardAftPoint
              },
              {
                "memberMobileNo",
                (object) pay.MemberMobileNo
              },
              {
                "cardFaceNo",
                (object) pay.CardFaceNo
              },
              {
                "shiftId",
                (object) pay.ShiftId
              },
              {
                "shiftNo",
                (object) pay.ShiftNo
              },
              {
                "shiftName",
                (object) pay.ShiftName
              },
              {
                "couponId",
                (object) pay.CouponId
              },
              {
                "couponNo",
                (object) pay.CouponNo
              },
              {
                "couponName",
                (object) pay.CouponName
              },
              {
                "couponLeastCost",
                (object) pay.CouponLeastCost
              }
            };
                        dictionaryList6.Add(dictionary);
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
                    items = dictionaryList1,
                    pays = dictionaryList6,
                    promotions = dictionaryList5
                };
                tuple = new Tuple<bool, object>(true, orderJson);
            }
            catch (Exception ex)
            {
                tuple = new Tuple<bool, object>(false, (object)"组装订单上传信息异常");
                LogUtil.Error(ex, "组装订单上传信息异常");
            }
            // Never null when returned: both the try path and the catch path assign the tuple.
            return tuple;
        }
    }
}
