namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 商品样式设置（配置 ProductStyleParameter）：收银页商品列表的显示方式
    /// </summary>
    public class ProductStyleParam
    {
        /// <summary>
        /// 字体样式
        /// </summary>
        public string FontStyle { get; set; }

        /// <summary>
        /// 图片样式
        /// </summary>
        public string ImageStyle { get; set; }

        public bool HidePrice { get; set; }

        public bool ShowBarcode { get; set; }

        /// <summary>
        /// 重量以市斤显示
        /// </summary>
        public bool ShowUsejin { get; set; }

        public bool ShowWeight { get; set; }

        public bool ShowUnit { get; set; }

        public bool ShowPicture { get; set; }

        /// <summary>
        /// 商品排序方式（ProductOrderByType 的名称），空为不排序
        /// </summary>
        public string ProductOrderByType { get; set; }

        /// <summary>
        /// 每页行数
        /// </summary>
        public int Rows { get; set; }

        /// <summary>
        /// 每行个数
        /// </summary>
        public int Columns { get; set; }
    }
}
