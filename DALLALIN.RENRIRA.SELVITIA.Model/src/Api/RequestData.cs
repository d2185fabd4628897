using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Extends;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api
{
    /// <summary>
    /// 发送请求数据
    /// </summary>
    public class RequestData
    {

        /// <summary>
        /// 应用的key
        /// </summary>
        public string app_key { get; set; }

        /// <summary>
        /// 工号
        /// </summary>
        public string workerNo { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string storeNo { get; set; }

        /// <summary>
        /// 终端加密标识
        /// </summary>
        public string sourceSign { get; set; }
        /// <summary>
        /// POS设备识别号
        /// </summary>
        public string deviceSn { get; set; }

        /// <summary>
        /// 接口名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 消息体
        /// JsonStr
        /// </summary>
        public string data { get; set; }

        /// <summary>
        /// 时间戳
        /// 格式：yyyy-MM-dd HH:mm:ss SSS 例如:2022-11-01 14:21:00.000
        /// </summary>
        public DateTime timestamp { get; set; }

        /// <summary>
        /// 签名
        /// </summary>
        public string sign { get; set; }

        public string version { get; set; }

        /// <summary>
        /// 获取一个有序的字典
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<string, string> GetSortedDic()
        {
            // A SortedDictionary orders keys by ordinal string order, giving a fixed key order to
            // build the signature from.
            var result = new SortedDictionary<string, string>();
            // Empty fields are left out, so a field that is empty on one side must be empty on the
            // other for both signatures to match.
            result.AddWhenNotEmpty("app_key", app_key);
            result.AddWhenNotEmpty("workerNo", workerNo);
            result.AddWhenNotEmpty("storeNo", storeNo);
            result.AddWhenNotEmpty("sourceSign", sourceSign);
            result.AddWhenNotEmpty("deviceSn", deviceSn);
            result.AddWhenNotEmpty("name", name);
            result.AddWhenNotEmpty("data", data);
            // timestamp is always a DateTime; it goes in only if its text form is not empty.
            result.AddWhenNotEmpty("timestamp", timestamp.ToDateTimeString());
            // sign is never added, so the signature is not part of the data it signs.
            result.AddWhenNotEmpty("version", version);
            return result;
        }
    }

    /// <summary>
    /// 响应请求数据
    /// </summary>
    public class ResponseData
    {
        /// <summary>
        /// 响应结果码
        /// </summary>
        public int code { get; set; } = 0;

        /// <summary>
        /// 响应消息
        /// </summary>
        public string message { get; set; }
    }
}
