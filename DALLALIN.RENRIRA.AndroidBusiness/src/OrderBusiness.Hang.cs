/*
 * Parks an in-progress order as an OrderTemp row that holds the order's JSON plus a short summary
 * for listing, and restores it later. HangOrder stores the snapshot and removes the power-off
 * protection file. TakeHangOrder deserializes the snapshot, marks its lines as taken back from
 * hanging, deletes the row and writes the power-off file again so the restored order is protected.
 * GetHangOrder only deserializes, and DeleteHangOrder discards a parked order without restoring
 * it.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.DataModels;
using DALLALIN.RENRIRA.AndroidModel.Dtos;

namespace DALLALIN.RENRIRA.AndroidBusiness
{
    /// <summary>
    /// 销售单：挂单与取单
    /// </summary>
    public partial class OrderBusiness
    {
        /// <summary>
        /// 挂单：保存订单，清除断电保护的订单
        /// </summary>
        public async Task<OrderTemp> HangOrder(OrderObject orderObject)
        {
            // A null order, or one with no lines, is rejected before anything is written.
            if (orderObject?.Items == null || orderObject.Items.Count == 0)
            {
                throw MessageException.GetException("没有商品，不能挂单");
            }
            // MemberNo holds the member's mobile and ProductNames at most three distinct names;
            // the list search matches against these fields.
            var orderTemp = new OrderTemp()
            {
                Id = SnowFlakeUtil.GetIdStr(),
                OrderId = orderObject.Id,
                CreateDate = DateTimeUtil.GetNowFormat(),
                WorkerName = BusinessConsts.Worker?.Name,
                MemberNo = orderObject.Member?.Mobile,
                ProductNames = string.Join(",", orderObject.Items.Select(x => x.ProductName).Distinct().Take(3)),
                TotalQuantity = orderObject.TotalQuantity,
                ReceivableAmount = orderObject.ReceivableAmount,
                OrderJson = JsonUtils.Serialize(orderObject)
            };
            await Insert(orderTemp);
            // The protection file is removed only after the insert completes.
            DeletePowerOffOrderFile();
            LogUtil.Info($"挂单<{orderObject.Id}>，应收<{orderObject.ReceivableAmount}>");
            return orderTemp;
        }

        /// <summary>
        /// 挂单列表（按挂单时间倒序），关键字匹配商品、会员或金额
        /// </summary>
        public async Task<List<OrderTemp>> QueryHangOrders(string keyWord = null)
        {
            var list = await Query<OrderTemp>(x => true, x => x.CreateDate, false);
            if (!string.IsNullOrWhiteSpace(keyWord))
            {
                // Filtering runs in memory over the whole list. The amount is matched as text, so
                // keyword 25 finds 25.5 and 125.
                list = list.FindAll(x => (x.ProductNames ?? "").Contains(keyWord) || (x.MemberNo ?? "").Contains(keyWord) || x.ReceivableAmount.ToString().Contains(keyWord));
            }
            return list;
        }

        /// <summary>
        /// 还原挂单的订单（不删除挂单）
        /// </summary>
        public OrderObject GetHangOrder(OrderTemp orderTemp)
        {
            return JsonUtils.Deserialize<OrderObject>(orderTemp.OrderJson);
        }

        /// <summary>
        /// 取单：还原订单（明细标记为挂单取回），删除挂单
        /// </summary>
        public async Task<OrderObject> TakeHangOrder(OrderTemp orderTemp)
        {
            var orderObject = GetHangOrder(orderTemp);
            // Every restored line is marked Suspend, meaning it was taken back from a hung order.
            orderObject.Items?.ForEach(x => x.JoinType = OrderItemJoinType.Suspend);
            await Delete(orderTemp);
            // The restored order gets a power-off protection file again under its own id.
            WritePowerOffOrderFile(orderObject.Id, orderObject);
            LogUtil.Info($"取单<{orderObject.Id}>");
            return orderObject;
        }

        /// <summary>
        /// 删除挂单
        /// </summary>
        public Task<int> DeleteHangOrder(OrderTemp orderTemp)
        {
            return Delete(orderTemp);
        }
    }
}
