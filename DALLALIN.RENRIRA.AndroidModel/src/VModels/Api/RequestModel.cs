using Newtonsoft.Json;
using DALLALIN.RENRIRA.SELVITIA.Common.Json;

namespace DALLALIN.RENRIRA.AndroidModel.VModels.Api
{
    /// <summary>
    /// 接口请求报文
    /// </summary>
    public class RequestModel
    {
        /// <summary>
        /// 应用键
        /// </summary>
        public string app_key { get; set; }

        /// <summary>
        /// 业务数据（Json）
        /// </summary>
        public string data { get; set; }

        /// <summary>
        /// 数据格式：json
        /// </summary>
        public string format { get; set; }

        /// <summary>
        /// 接口名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 签名：MD5(AppSecret + 按键排序的键值串 + AppSecret)
        /// </summary>
        public string sign { get; set; }

        /// <summary>
        /// 请求时间（签名时格式为yyyy-MM-dd HH:mm:ss，报文中写同样格式）
        /// </summary>
        [JsonConverter(typeof(DateTimeConverter), false)]
        public DateTime timestamp { get; set; }

        /// <summary>
        /// 客户端版本
        /// </summary>
        public string version { get; set; }
    }
}
