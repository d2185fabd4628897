/*
 * Holds one store record as plain properties: organisation links, area and route, contacts, size,
 * location, credit and charge limits, online mall settings, warehouse and price references, and
 * delivery and sound device settings. No values are computed or checked.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class StoreVModel
    {
        public long id { get; set; }
        public string tenantId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public int managerModel { get; set; }
        /// <summary>
        /// upOrg and askOrg are stored beside their names, so each id and name pair must be kept
        /// matching by the caller.
        /// </summary>
        public long upOrg { get; set; }
        public string upOrgName { get; set; }
        public long askOrg { get; set; }
        public string askOrgName { get; set; }
        /// <summary>
        /// balanceRate and postPrice are ints, while addRate is a decimal.
        /// </summary>
        public int balanceRate { get; set; }
        public int postPrice { get; set; }
        public decimal addRate { get; set; }
        public long areaId { get; set; }
        public string areaPath { get; set; }
        public long routeId { get; set; }
        public int status { get; set; }
        public string contacts { get; set; }
        public string tel { get; set; }
        public string mobile { get; set; }
        public string orderTel { get; set; }
        public string printName { get; set; }
        public string fax { get; set; }
        public string postcode { get; set; }
        public string address { get; set; }
        public string email { get; set; }
        public decimal acreage { get; set; }
        /// <summary>
        /// lng and lat are strings here, while WarehouseVModel holds them as decimals, so copying
        /// between the two needs parsing.
        /// </summary>
        public string lng { get; set; }
        public string lat { get; set; }
        public int deleteFlag { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public int storageType { get; set; }
        public string storageAddress { get; set; }
        public int authFlag { get; set; }
        public string thirdNo { get; set; }
        /// <summary>
        /// creditAmount and creditAmountUsed, and likewise chargeLimit and chargeLimitUsed, are
        /// separate values. No remaining amount is computed and no overrun is prevented here.
        /// </summary>
        public decimal creditAmount { get; set; }
        public decimal creditAmountUsed { get; set; }
        public decimal chargeLimit { get; set; }
        public decimal chargeLimitUsed { get; set; }
        public int defaultFlag { get; set; }
        /// <summary>
        /// mallStart and mallEnd are strings, and no time format is parsed or checked.
        /// </summary>
        public string mallStart { get; set; }
        public string mallEnd { get; set; }
        public int mallBusinessFlag { get; set; }
        public int mallStroeFlag { get; set; }
        public string mallType { get; set; }
        public string aliStoreId { get; set; }
        public int storePaySetting { get; set; }
        public int distributionFlag { get; set; }
        public string ext1 { get; set; }
        public string ext2 { get; set; }
        public string ext3 { get; set; }
        public int showSupplier { get; set; }
        public int allowPurchase { get; set; }
        public decimal prePayAmount { get; set; }
        /// <summary>
        /// warehouseId and warehouseNo are set separately, so nothing keeps them matching.
        /// </summary>
        public long warehouseId { get; set; }
        /// <summary>
        /// 仓库No
        /// </summary>
        public string warehouseNo { get; set; }
        /// <summary>
        /// 价格参考店铺ID
        /// </summary>
        public long priceReferStore { get; set; }

        /// <summary>
        /// 单人店标识
        /// </summary>
        public int singleMemberFlag { get; set; }
        /// <summary>
        /// 分店组
        /// </summary>
        public long groupId { get; set; }
        /// <summary>
        /// groupNo pairs with groupId but is set on its own.
        /// </summary>
        public string groupNo { get; set; }
        public int wholesaleStoreFlag { get; set; }
        /// <summary>
        /// 禁止欠费开票
        /// </summary>
        public int payFirstFlag { get; set; }
        /// <summary>
        /// 小票云平台自动接单标记
        /// </summary>
        public int cloudAutoReceive { get; set; }
        /// <summary>
        /// 配送方式，多选逗号分隔：0到店自取1同城配送2全国快递9其他
        /// </summary>
        public string postWays { get; set; }
        /// <summary>
        /// 外部订单组接收地址
        /// </summary>
        public string receiveUrl { get; set; }

        /// <summary>
        /// 设备语音播报序列号
        /// </summary>
        public string soundSn { get; set; }
        public string createUser { get; set; }
        public DateTime createDate { get; set; }
        public string modifyUser { get; set; }
        public DateTime modifyDate { get; set; }
        /// <summary>
        /// freezeCreditAmount and freezePreAmount are not subtracted from the credit or prepay
        /// amounts anywhere here.
        /// </summary>
        public decimal freezeCreditAmount { get; set; }
        public decimal freezePreAmount { get; set; }
        public int isAutoOnSaleNew { get; set; }
        public int mallAutoReceiveTime { get; set; }

        /// <summary>
        /// douyinPoiId and douyinPoiName are free strings with no check that they match.
        /// </summary>
        public string douyinPoiId { get; set; }
        public string douyinPoiName { get; set; }
    }
}
