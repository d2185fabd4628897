/*
 * Names connection endpoints: the API base address, resolved once at type load with an environment
 * override, and the MQTT broker host and port.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 环境变量-正式环境
    /// </summary>
    public static class ConfigConsts
    {
        /// <summary>
        /// 接口地址，环境变量SELVITIA_API_URL可改写
        /// </summary>
        public static readonly string API_URL = Environment.GetEnvironmentVariable("SELVITIA_API_URL") ?? "https://app-server.example/app/api";
        public const string MQTT_HOST = "mqtt-broker.example";
        public const int MQTT_PORT = 1883;
    }
}
