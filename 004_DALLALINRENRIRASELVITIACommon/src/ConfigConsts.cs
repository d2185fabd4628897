namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 环境变量-正式环境
    /// </summary>
    public static class ConfigConsts
    {
        public const string API_URL = "https://app-server.example/app/api";
        public const string MQTT_HOST = "mqtt-broker.example";
        public const int MQTT_PORT = 1883;
    }
}
