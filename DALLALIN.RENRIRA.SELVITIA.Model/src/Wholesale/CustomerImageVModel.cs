using System;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Wholesale
{
    /// <summary>
    /// 客户图像视图模型
    /// </summary>
    public class CustomerImageVModel
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CustomerImageVModel()
        {
        }

        /// <summary>
        /// ID
        /// </summary>
        public long id { get; set; }

        /// <summary>
        /// 租户ID
        /// </summary>
        public string tenantId { get; set; }

        /// <summary>
        /// 操作标记
        /// </summary>
        public string sourceSign { get; set; }

        /// <summary>
        /// 客户ID
        /// </summary>
        public long customerId { get; set; }

        /// <summary>
        /// 客户编号
        /// </summary>
        public string customerNo { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public int width { get; set; }

        /// <summary>
        /// 高度
        /// </summary>
        public int height { get; set; }

        /// <summary>
        /// 存储类型
        /// </summary>
        public string storageType { get; set; }

        /// <summary>
        /// 存储地址
        /// </summary>
        public string storageAddress { get; set; }

        /// <summary>
        /// 长度
        /// </summary>
        public int length { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string mimeType { get; set; }

        /// <summary>
        /// 顺序
        /// </summary>
        public int orderNo { get; set; }

        /// <summary>
        /// 扩展1
        /// </summary>
        public string ext1 { get; set; }

        /// <summary>
        /// 扩展2
        /// </summary>
        public string ext2 { get; set; }

        /// <summary>
        /// 扩展3
        /// </summary>
        public string ext3 { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createDate { get; set; }

        /// <summary>
        /// 创建用户
        /// </summary>
        public string createUser { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime modifyDate { get; set; }

        /// <summary>
        /// 修改用户
        /// </summary>
        public string modifyUser { get; set; }
    }
}
