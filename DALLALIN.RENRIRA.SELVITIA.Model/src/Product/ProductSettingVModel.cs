namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Product
{
    
    /// <summary>
    /// 货品设置
    /// </summary>
    public class ProductSettingVModel
    {
        /// <summary>
        /// 商品分类几级
        /// </summary>
        public int category_level { get; set; }
        /// <summary>
        /// 开启新商品开关的天数
        /// </summary>
        public int product_newProductDay { get; set; }
        /// <summary>
        /// 是否系统供应商编号生成规则
        /// </summary>
        public bool supplierNoGeneralSwitch { get; set; }
        /// <summary>
        /// 必须选择供应商
        /// </summary>
        public bool product_require_supplier { get; set; }
        /// <summary>
        /// 必须选择商品分类
        /// </summary>
        public bool product_require_category { get; set; }
        /// <summary>
        /// 供应商编号设置生成规则模式
        /// </summary>
        public string supplierNoGeneralRule { get; set; }
        /// <summary>
        /// 零售价为0给与提示
        /// </summary>
        public bool product_notice_zeroSalePrice { get; set; }
        /// <summary>
        /// 批发价为0给与相应提示
        /// </summary>
        public bool product_notice_zeroBatchPrice { get; set; }
        /// <summary>
        /// 新增商品搜索编码匹配后弹出商品新增
        /// </summary>
        public bool product_search_after_barcode { get; set; }
        /// <summary>
        /// 商品编码生成规则
        /// </summary>
        public string subNoGeneralRule { get; set; }
        /// <summary>
        /// 商品编码设置生成规则模式
        /// </summary>
        public string barCodeGeneralRule { get; set; }
        /// <summary>
        /// 修改零售价格后附加商品是否联动
        /// </summary>
        public bool product_adjust_relation_product_notice { get; set; }
        /// <summary>
        /// 零售价为0给与提示
        /// </summary>
        public bool product_zeroPriceNotice { get; set; }
        /// <summary>
        /// 1KG获取重量
        /// </summary>
        public bool product_weight_barcode_5 { get; set; }
        /// <summary>
        /// 是否开启新商品开关
        /// </summary>
        public bool product_newProductSwitch { get; set; }
        /// <summary>
        /// 商品编号设置生成规则
        /// </summary>
        public bool barCodeGeneralSwitch { get; set; }
        /// <summary>
        /// 商品展示列表每页最大数量
        /// </summary>
        public int category_per_size { get; set; }
        /// <summary>
        /// 分类管理末级绑定属性
        /// </summary>
        public bool category_bind_end { get; set; }
        /// <summary>
        /// 是否系统商品编号生成规则
        /// </summary>
        public bool subNoGeneralSwitch { get; set; }
        /// <summary>
        /// 保存时零售价需大于采购价
        /// </summary>
        public bool product_save_salePrice_gt_purPrice { get; set; }
        /// <summary>
        /// 允许商品名称重复
        /// </summary>
        public bool product_allow_name_repeat { get; set; }
        /// <summary>
        /// 是否系统条形码生成规则
        /// </summary>
        public bool weightBarCodeGeneralSwitch { get; set; }
        /// <summary>
        /// 其它价为0给与相应提示
        /// </summary>
        public bool product_notice_zeroOtherPrice { get; set; }
        /// <summary>
        /// 称重条形码设置生成规则模式
        /// </summary>
        public string weightBarCodeGeneralRule { get; set; }
        /// <summary>
        /// 会员价为0给与相应提示
        /// </summary>
        public bool product_notice_zeroVipPrice { get; set; }
        /// <summary>
        /// 采购价为0给与相应提示
        /// </summary>
        public bool product_notice_zeroPurPrice { get; set; }
        /// <summary>
        /// 剔除禁止显示商品
        /// </summary>
        public bool product_eliminate_undisplay { get; set; }
        /// <summary>
        /// 配送价为0给与相应提示
        /// </summary>
        public bool product_notice_zeroPostPrice { get; set; }
        /// <summary>
        /// 商品名称重复给与提示
        /// </summary>
        public bool product_name_repeat_notice { get; set; }
        /// <summary>
        /// 能够调整其它价格
        /// </summary>
        public bool product_adjust_otherPrice { get; set; }
        /// <summary>
        /// 批发价数量
        /// </summary>
        public int product_batchPrice_num { get; set; }
        /// <summary>
        /// 能够调整最低价
        /// </summary>
        public bool product_adjust_minPrice { get; set; }
        /// <summary>
        /// 能够调整批发价7
        /// </summary>
        public bool product_adjust_batchPrice7 { get; set; }
        /// <summary>
        /// 是否启用规格编码
        /// </summary>
        public bool enableSpecCode { get; set; }
        /// <summary>
        /// 能够调整批发价8
        /// </summary>
        public bool product_adjust_batchPrice8 { get; set; }
        /// <summary>
        /// 能够调整批发价5
        /// </summary>
        public bool product_adjust_batchPrice5 { get; set; }
        /// <summary>
        /// 能够调整批发价6
        /// </summary>
        public bool product_adjust_batchPrice6 { get; set; }
        /// <summary>
        /// 能够调整批发价3
        /// </summary>
        public bool product_adjust_batchPrice3 { get; set; }
        /// <summary>
        /// 能够调整批发价4
        /// </summary>
        public bool product_adjust_batchPrice4 { get; set; }
        /// <summary>
        /// 能够调整批发价2
        /// </summary>
        public bool product_adjust_batchPrice2 { get; set; }
        /// <summary>
        /// 只有其他价格为最小时才修改会员价格
        /// </summary>
        public bool product_save_salePrice_memberPrice { get; set; }
        /// <summary>
        /// 能够调整采购价
        /// </summary>
        public bool product_adjust_purPrice { get; set; }
        /// <summary>
        /// 会员价数量
        /// </summary>
        public int product_vipPrice_num { get; set; }
        /// <summary>
        /// 能够调整配送价
        /// </summary>
        public bool product_adjust_postPrice { get; set; }
        /// <summary>
        /// 禁止调整价格
        /// </summary>
        public bool product_cannot_modify_price { get; set; }
        /// <summary>
        /// 能够调整会员价
        /// </summary>
        public bool product_adjust_vipPrice { get; set; }
        /// <summary>
        /// 新增商品自动审核
        /// </summary>
        public bool product_newProduct_auto_audit { get; set; }
        /// <summary>
        /// 商品零库存（除称重）
        /// </summary>
        public bool product_elimination_stock_flag { get; set; }
        /// <summary>
        /// 能够调整会员价4
        /// </summary>
        public bool product_adjust_vipPrice4 { get; set; }
        /// <summary>
        /// 能够调整会员价5
        /// </summary>
        public bool product_adjust_vipPrice5 { get; set; }
        /// <summary>
        /// 能够调整会员价2
        /// </summary>
        public bool product_adjust_vipPrice2 { get; set; }
        /// <summary>
        /// 能够调整会员价3
        /// </summary>
        public bool product_adjust_vipPrice3 { get; set; }
        /// <summary>
        /// 调价后发送通知
        /// </summary>
        public bool product_adjustPrice_send_notice { get; set; }
        /// <summary>
        /// 能够调整零售价
        /// </summary>
        public bool product_adjust_salePrice { get; set; }
        /// <summary>
        /// 能够调整批发价
        /// </summary>
        public bool product_adjust_batchPrice { get; set; }
        /// <summary>
        /// 能够调整成本价
        /// </summary>
        public bool product_adjust_costPrice { get; set; }
        /// <summary>
        /// 商品批次
        /// </summary>
        public bool stock_batch_flag { get; set; }
        /// <summary>
        /// 禁止负库存销售
        /// </summary>
        public bool product_require_nostock { get; set; }
        /// <summary>
        /// 新增商品自动加载云端图片
        /// </summary>
        public bool addproduct_auto_load_cloud_image { get; set; }
        /// <summary>
        /// Kept as a plain bool like the other switches in this class, so an absent value reads as
        /// false. Other code may look this setting up by its exact name, so keep the name as it
        /// stands.
        /// </summary>
        public bool slave_to_master_for_kclg_product { get; set; }
        /// <summary>
        /// 子编号与商品编号相同
        /// </summary>
        public bool subNoEqualNoSwitch { get; set; }
        /// <summary>
        /// 允许修改商品编码
        /// </summary>
        public bool product_barcode_allow_update { get; set; }
    }
}
