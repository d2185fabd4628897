/*
 * Holds the data for deposit and pickup slips. Header fields are plain strings. Two lists of
 * product rows feed the loop areas: the goods handled this time and the goods still left on
 * deposit. Each DepositData row carries a name, a spec and two decimal quantities.
 */
using System.Collections.Generic;
using DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;

namespace EPOS.Core.PrintEngine
{
    /// <summary>
    /// 寄存单、取货单数据源；DepositLoop、ResidueDepositLoop为循环区域的商品列表
    /// </summary>
    public class DepositReceiveDataSource : BaseDataSource
    {
        public string StoreName { get; set; }
        public string OrderNo { get; set; }
        public string TradeNo { get; set; }
        public string Cashier { get; set; }
        public string SalesName { get; set; }
        /// <summary>
        /// The date is a string that is already formatted, so it prints as stored. PGridUtil
        /// applies its fixed date pattern only to DateTime values.
        /// </summary>
        public string DepositDate { get; set; }
        public string CustomName { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// 本次寄存（取货）的商品
        /// </summary>
        public List<DepositData> DepositLoop { get; set; }
        /// <summary>
        /// 剩余寄存的商品
        /// </summary>
        public List<DepositData> ResidueDepositLoop { get; set; }
    }

    /// <summary>
    /// 寄存单、取货单的商品行
    /// </summary>
    public class DepositData
    {
        public string ProductName { get; set; }
        public string Spec { get; set; }
        /// <summary>
        /// 寄存（取货）数量
        /// </summary>
        public decimal DepositReceiveQuantity { get; set; }
        /// <summary>
        /// 剩余数量
        /// </summary>
        public decimal ResidueQuantity { get; set; }
    }
}
