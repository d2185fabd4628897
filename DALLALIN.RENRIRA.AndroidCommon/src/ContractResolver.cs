using Newtonsoft.Json.Serialization;

namespace DALLALIN.RENRIRA.AndroidCommon
{
    /// <summary>
    /// Json属性解析：属性名按原样输出
    /// </summary>
    public class ContractResolver : DefaultContractResolver
    {
    }
}
