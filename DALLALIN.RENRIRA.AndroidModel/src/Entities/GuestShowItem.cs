using DALLALIN.RENRIRA.AndroidModel.VModels;

namespace DALLALIN.RENRIRA.AndroidModel
{
    /// <summary>
    /// 客显设置（Json保存在全局配置guestshowParameter）
    /// </summary>
    public class GuestShowItem
    {
        /// <summary>
        /// 串口
        /// </summary>
        public string Port { get; set; }

        /// <summary>
        /// 客显类型
        /// </summary>
        public int DisplayType { get; set; }

        /// <summary>
        /// 串口及指令参数
        /// </summary>
        public GuestShowParameter Parameter { get; set; }
    }
}
