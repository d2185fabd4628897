/*
 * Makes one editable product line for a wholesale ticket, with quantities and derived amounts.
 * InitData records the starting price, stock and dates, which ResumeInitData restores while
 * zeroing quantities and clearing the batch. SetData copies an edited line in and then backs up
 * its quantities, which ResumeRecentlyData puts back. InitData should run once the line is filled,
 * as both full models do; otherwise resets restore default values.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    /// <summary>
    /// qty, amount and baseAmount are get-only and recomputed on each read from quantity and
    /// purchaseSpec, price or basePrice through MathUtil, so they follow every change to those
    /// fields and are never stored.
    /// </summary>
    public class WholesaleTicketProductVModel : WholesaleProductVModel
    {
        /// <summary>
        /// 辅单位数量（批发）
        /// </summary>
        public decimal qty => MathUtil.Divide4Fix(quantity,purchaseSpec,1);
        /// <summary>
        /// 数量（主单位数量）
        /// </summary>
        public decimal quantity {  get; set; }
        /// <summary>
        /// 赠送数量（主单位数量）
        /// </summary>
        public decimal giftQuantity {  get; set; }
        /// <summary>
        /// 批发金额
        /// </summary>
        public decimal amount => MathUtil.Multiply2Fix(quantity, price); 
        /// <summary>
        /// 批发金额
        /// </summary>
        public decimal baseAmount => MathUtil.Multiply2Fix(quantity, basePrice);
        /// <summary>
        /// 购物items的Id
        /// </summary>
        public long refDetailId {  get; set; }
        /// <summary>
        /// 批号
        /// </summary>
        public string batchNo {  get; set; }
        /// <summary>
        /// 初始生产日期
        /// </summary>
        public DateTime initProductionDate { get; set; }
        /// <summary>
        /// 初始过期日期
        /// </summary>
        public DateTime initExpiryTime { get; set; }
        /// <summary>
        /// 生产日期
        /// </summary>
        public DateTime productionDate { get; set; }
        /// <summary>
        /// 过期日期
        /// </summary>
        public DateTime expiryTime { get; set; }
        /// <summary>
        /// Private snapshots: InitData sets the init values, and SetData sets the original
        /// quantities through BackupData.
        /// </summary>
        private decimal initWarehouseStock { get; set; }
        private decimal initPrice { get; set; }
        private decimal originalQuantity {  get; set; }
        private decimal originalGiftQuantity { get; set; }

        /// <summary>
        /// Sets only the initial date range, not productionDate or expiryTime. If validDays is
        /// above zero, production is today and expiry is today plus validDays, so 10 gives ten days
        /// ahead. Zero or less sets both to Consts.NullDate.
        /// </summary>
        public void InitValidDateRange()
        {
            //生产日期
            if (validDays > 0)
            {
                var today = DateTime.Today;
                initProductionDate = today;
                initExpiryTime = today.AddDays(validDays);
            }
            else
            {
                initProductionDate = Consts.NullDate;
                initExpiryTime = Consts.NullDate;
            }
        }

        /// <summary>
        /// Overwrites initExpiryTime and initProductionDate with the current dates, so values from
        /// an earlier InitValidDateRange call are replaced.
        /// </summary>
        public void InitData()
        {
            initWarehouseStock = warehouseStock;
            initPrice = price;
            initExpiryTime = expiryTime;
            initProductionDate = productionDate;
        }

        public void SetData(WholesaleTicketProductVModel item)
        {
            // Neither this class nor its base overrides Equals, so copying is skipped only when
            // item is this same object; the backup still runs.
            if (!this.Equals(item))
            {
                price = item.price;
                quantity = item.quantity;
                giftQuantity = item.giftQuantity;
                batchNo = item.batchNo;
                // A line without a batch falls back to the dates and stock saved by InitData; with
                // a batch it takes the batch's own dates and stock from item.
                if (batchNo.IsNullOrEmpty())
                {
                    expiryTime = initExpiryTime;
                    productionDate = initProductionDate;
                    warehouseStock = initWarehouseStock;
                }
                else
                {
                    expiryTime = item.expiryTime;
                    productionDate = item.productionDate;
                    warehouseStock = item.warehouseStock;
                }
            }
            // Runs in both branches, so the quantities now held become what ResumeRecentlyData
            // restores.
            BackupData();
        }

        /// <summary>
        /// 备份最近数据
        /// </summary>
        private void BackupData()
        {
            originalQuantity = quantity;
            originalGiftQuantity = giftQuantity;
        }

        /// <summary>
        /// 恢复最近数据
        /// </summary>
        public void ResumeRecentlyData()
        {
            quantity = originalQuantity;
            giftQuantity = originalGiftQuantity;
        }

        /// <summary>
        /// 重置数据
        /// </summary>
        public void ResumeInitData()
        {
            // Clears the quantities and batch, then restores dates, stock and price from the
            // InitData snapshot.
            quantity = 0;
            giftQuantity = 0;
            batchNo = string.Empty;
            productionDate = initProductionDate;
            expiryTime = initExpiryTime;
            warehouseStock = initWarehouseStock;
            price = initPrice;
        }

        /// <summary>
        /// True when either the main or the gift quantity is positive, so a line holding only gifts
        /// still counts.
        /// </summary>
        public bool HaveQuantity => (quantity > 0 || giftQuantity > 0);
    }
}
