/*
 * Lets JavaScript call JsLog through JS interop, which serializes any object to JSON and logs it
 * as an error.
 */
using Microsoft.JSInterop;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Common
{
    public class JsInvoke
    {
        [JSInvokable()]
        public static Task JsLog(object obj)
        {
            string str = JsonConvert.SerializeObject(obj);
            return LogUtil.Error("[Js-Exception]" + str, (Type?)null);
        }
    }
}
