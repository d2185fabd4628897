/*
 * Builds a signed request envelope in GetRequestData and posts it to the single endpoint
 * ConfigConsts.API_URL, where the operation name rides inside the envelope rather than in the URL.
 * The private overloads send the envelope as a raw JSON body. The protected overloads send it as a
 * multipart form, with the envelope in a "model" part and any uploaded files as extra parts. Every
 * variant treats a null response or a non-zero code as failure, raises a MessageException, logs
 * the api name and request JSON, then rethrows. BusinessConsts.LoginUser supplies the tenant, app
 * key, worker, store and secret, and without it the fields go empty and no signature is made.
 */
using System.Text;
using Flurl.Http;
using Microsoft.Maui.ApplicationModel;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Utils;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Business.APIs;

/// <summary>
/// Api基类，用于规范api请求机制和统一返回值验证
/// </summary>
public abstract class BaseApi
{
    /// <summary>
    /// Default timeout, used whenever a caller passes zero or a negative value; Flurl's
    /// WithTimeout(int) reads it as seconds.
    /// </summary>
    protected const int TIME_OUT = 30;
    #region Post请求
    /// <summary>
    /// Post请求，无返回参数，响应非0抛异常
    /// </summary>
    /// <param name="api">接口名称</param>
    /// <param name="data">参数内容</param>
    /// <param name="timeOut">超时时间</param>
    /// <param name="isCompress">请求参数是否压缩缩，默认否.如果选择压缩，和压缩方法，务必由上层业务处理函数维护，底层函数不干涉</param>
    /// <returns></returns>
    private async Task Post(string api, object data, int timeOut = -1,bool isCompress=false)
    {
        // The default argument -1 falls through to TIME_OUT, so a call with no timeout waits 30.
        timeOut = timeOut > 0 ? timeOut : TIME_OUT;
        RequestData request = GetRequestData(api, data,isCompress);
        // Serialized once, and the same string is both the request body and the text logged on
        // failure.
        string requestJsonData = JsonConvert.SerializeObject(request);
        using MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(requestJsonData));//请求参数放入流里面
        using HttpContent postContent = new StreamContent(ms);
        try
        {
            string url = ConfigConsts.API_URL;
            // The compress header tells the server whether the envelope's data string was
            // compressed. The tenantId header is empty when nobody is logged in.
            var response = await url.WithHeader("X-Requested-With", "XMLHttpRequest")
                .WithHeader("ajax", true)
                .WithHeader("Content-Type", "application/json")
                .WithHeader("compress", isCompress?"1":"0")
                .WithHeader("tenantId", BusinessConsts.LoginUser?.TenantId ?? string.Empty)
                .WithTimeout(timeOut)
                .PostAsync(postContent)
                .ReceiveJson<ResponseData>();
            // A body that deserializes to null is treated as a failed call, not as an empty
            // result.
            if (response == null)
            {
                throw MessageException.GetException("请求返回异常");
            }
            // A non-zero code is a business failure, and the server's message becomes the
            // exception text shown to callers.
            if (response.code != 0)
            {
                throw MessageException.GetException(response.message);
            }
        }
        catch (Exception ex)
        {
            // Also catches the MessageExceptions thrown just above, so every failure is logged
            // once with its request. The bare throw then passes the original exception and stack
            // on to the caller.
            LogUtil.Error($"【API请求异常】apiName:{api}{Environment.NewLine},参数：{requestJsonData}{Environment.NewLine},异常：{ex}");
            throw;
        }
    }

    /// <summary>
    /// Post请求，有返回参数，响应非0抛异常
    /// </summary>
    /// <typeparam name="T">响应类型</typeparam>
    /// <param name="api">接口名称</param>
    /// <param name="data">参数内容</param>
    /// <param name="timeOut">超时时间</param>
    /// <param name="isCompress">请求参数是否压缩缩，默认否.如果选择压缩，和压缩方法，务必由上层业务处理函数维护，底层函数不干涉</param>
    /// <returns></returns>
    private async Task<T> Post<T>(string api, object data, int timeOut = -1,bool isCompress=false)
    {
        timeOut = timeOut > 0 ? timeOut : TIME_OUT;
        RequestData request = GetRequestData(api, data,isCompress);
        string requestJsonData = JsonConvert.SerializeObject(request);
        // Writes the outgoing envelope to the console log before sending, which the no-result
        // overload does not do.
        LogUtil.ConsoleLog($"[api]{requestJsonData}");
        using MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(requestJsonData));//请求参数放入流里面
        using HttpContent postContent = new StreamContent(ms);
        try
        {
            string url = ConfigConsts.API_URL;
            var response = await url.WithHeader("X-Requested-With", "XMLHttpRequest")
                .WithHeader("ajax", true)
                .WithHeader("Content-Type", "application/json")
                .WithHeader("compress", isCompress ? "1" : "0")
                .WithHeader("tenantId", BusinessConsts.LoginUser?.TenantId ?? string.Empty)
                .WithTimeout(timeOut)
                .PostAsync(postContent)
                .ReceiveJson<ResponseData<T>>();
            if (response == null)
            {
                throw MessageException.GetException("请求返回异常");
            }
            if (response.code != 0)
            {
                throw MessageException.GetException(response.message);
            }
            // Returns the payload as deserialized from the response's data field.
            return response.data;
        }
        catch (Exception ex)
        {
            LogUtil.Error($"【API请求异常】apiName:{api}{Environment.NewLine},参数：{requestJsonData}{Environment.NewLine},异常：{ex}");
            throw;
        }
    }
    /// <summary>
    /// Multipart variant that compresses the data by default. tenantId is only the fallback for the
    /// tenant header when LoginUser is null; a logged-in user's tenant always wins.
    /// </summary>
    protected async Task<T> Post<T>(string api, object data = null, List<UploadFileVModel>? files=null, int timeOut = -1,bool compress=true,string tenantId="")
    {
        timeOut = timeOut > 0 ? timeOut : TIME_OUT;
        RequestData requestData = GetRequestData(api, data, compress);
        string requestJsonData = JsonConvert.SerializeObject(requestData);
        //保存流数据
        var listFile = new List<(string fileName, string contentType, Stream stream, int length)>();
        if (!files.IsNullOrEmpty())
        {
            foreach (var item in files!)
            {
                // One MemoryStream per file over its byte array, and its length is taken from
                // Content.Length for the multipart part.
                MemoryStream ms = new MemoryStream(item.Content);
                listFile.Add((item.FileName, item.ContentType, ms, item.Content.Length));
            }
        }

        try
        {
            string url = ConfigConsts.API_URL;
            var response = await url.WithHeader("X-Requested-With", "XMLHttpRequest")
                .WithHeader("ajax", true)
                .WithHeader("compress", compress ? "1" : "0")
                .WithHeader("tenantId", BusinessConsts.LoginUser?.TenantId ?? tenantId)
            .WithTimeout(timeOut)
            .PostMultipartAsync(mp =>
            {
                // The whole envelope, including its signature, goes in a JSON part named "model".
                // Each file part uses the file name both as the form field name and as the file
                // name.
                mp.AddJson("model", requestData);
                foreach (var item in listFile)
                {

                    mp.AddFile(item.fileName, item.stream, item.fileName, item.contentType, item.length);
                }
            }).ReceiveJson<ResponseData<T>>();
            if (response == null)
            {
                throw MessageException.GetException("请求返回异常");
            }
            if (response.code != 0)
            {
                throw MessageException.GetException(response.message);
            }
            // When the server sets compress, the payload arrives in compress_data as a compressed
            // JSON string. It is decompressed and deserialized into T; otherwise data is returned
            // directly.
            if (response.compress)
            {
                return JsonConvert.DeserializeObject<T>(CompressUtil.UnCompressString(response.compress_data));
            }
            return response.data;
        }
        catch (Exception ex)
        {
            LogUtil.Error($"【API请求异常】apiName:{api}{Environment.NewLine},参数：{requestJsonData}{Environment.NewLine},异常：{ex}");
            throw;
        }
        finally
        {
            //回收流数据
            if (!listFile.IsNullOrEmpty())
            {
                // A failure while disposing is only logged as a warning and swallowed. This keeps
                // it from replacing the returned result or the request exception already in
                // flight.
                try
                {
                    foreach (var item in listFile)
                    {
                        item.stream.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Warn($"[文件流回收异常]参数：{requestJsonData}，异常：{ex}");
                }
            }
        }
    }
    /// <summary>
    /// Post请求，无返回参数，响应非0抛异常
    /// </summary>
    /// <param name="api">接口名称</param>
    /// <param name="data">参数内容</param>
    /// <param name="files">要上传的文件</param>
    /// <param name="timeOut">超时时间</param>
    /// <param name="compress">请求参数是否压缩,默认压缩</param>
    /// <returns></returns>
    protected async Task Post(string api, object data, List<UploadFileVModel>? files=null, int timeOut = -1,bool compress=true,string tenantId="")
    {
        // Same flow as the generic multipart overload, but with no result: success means only that
        // code was 0.
        timeOut = timeOut > 0 ? timeOut : TIME_OUT;
        RequestData requestData = GetRequestData(api, data, compress);
        string requestJsonData = JsonConvert.SerializeObject(requestData);
        //保存流数据
        var listFile = new List<(string fileName, string contentType, Stream stream, int length)>();
        if (!files.IsNullOrEmpty())
        {
            foreach (var item in files!)
            {
                MemoryStream ms = new MemoryStream(item.Content);
                listFile.Add((item.FileName, item.ContentType, ms, item.Content.Length));
            }
        }

        try
        {
            string url = ConfigConsts.API_URL;
            var response = await url.WithHeader("X-Requested-With", "XMLHttpRequest")
                .WithHeader("ajax", true)
                .WithHeader("compress", compress ? "1" : "0")
                .WithHeader("tenantId", BusinessConsts.LoginUser?.TenantId ?? tenantId)
                .WithTimeout(timeOut)
                .PostMultipartAsync(mp =>
                {
                    mp.AddJson("model", requestData);
                    foreach (var item in listFile)
                    {

                        mp.AddFile(item.fileName, item.stream, item.fileName, item.contentType, item.length);
                    }
                }).ReceiveJson<ResponseData>();
            if (response == null)
            {
                throw MessageException.GetException("请求返回异常");
            }
            if (response.code != 0)
            {
                throw MessageException.GetException(response.message);
            }
        }
        catch (Exception ex)
        {
            LogUtil.Error($"【API请求异常】apiName:{api}{Environment.NewLine},参数：{requestJsonData}{Environment.NewLine},异常：{ex}");
            throw;
        }
        finally
        {
            //回收流数据
            if (!listFile.IsNullOrEmpty())
            {
                try
                {
                    foreach (var item in listFile)
                    {
                        item.stream.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Warn($"[文件流回收异常]参数：{requestJsonData}，异常：{ex}");
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// 组装请求参数
    /// </summary>
    /// <param name="api">接口名称</param>
    /// <param name="data">参数</param>
    /// <param name="compress">参数是否压缩</param>
    /// <returns></returns>
    private RequestData GetRequestData(string api, object data, bool compress)
    {
        // A null data argument leaves the envelope's data as an empty string, so no compression or
        // serialization happens.
        string dataStr = String.Empty;
        if (data != null)
        {
            // Compression applies to the serialized data only; the envelope around it is always
            // plain JSON.
            if (compress)
            {
                dataStr = CompressUtil.CompressString(JsonConvert.SerializeObject(data));
            }
            else
            {
                dataStr = JsonConvert.SerializeObject(data);
            }
        }
        // The envelope starts with an empty sign, and timestamp uses local time. Store, worker and
        // app key come from the logged-in user, or are empty strings without one.
        RequestData request = new RequestData()
        {
            app_key = BusinessConsts.LoginUser?.AppKey ?? string.Empty,
            workerNo = BusinessConsts.LoginUser?.Worker?.no ?? string.Empty,
            sourceSign = "selvitia_android",
            deviceSn = PlatformsUtil.GetDeviceSn(),
            name = api,
            data = dataStr,
            storeNo = BusinessConsts.LoginUser?.OprStore?.code??string.Empty,
            timestamp = DateTime.Now,
            sign = string.Empty,
            version = AppInfo.VersionString,
        };
        // Requests made with no logged-in user, such as when LoginUser is still null, keep an
        // empty sign.
        if (BusinessConsts.LoginUser != null)
        {
            // Keys come back in sorted order, and each key is appended directly followed by its
            // value with no separator. For example, keys a=1 and b=2 give "a1b2".
            SortedDictionary<string, string> requestDic = request.GetSortedDic();
            StringBuilder strSign = new StringBuilder();
            foreach (var reqKeyObj in requestDic.Keys)
            {
                strSign.Append(reqKeyObj).Append(requestDic[reqKeyObj]);
            }
            // The concatenation is wrapped with AppSecret on both sides before hashing. With
            // secret S and the example above, "Sa1b2S" is hashed with MD5.
            var strPendingSign = BusinessConsts.LoginUser.AppSecret + strSign.ToString() + BusinessConsts.LoginUser.AppSecret;
            var sign = SecurityUtil.ToMD5(strPendingSign);
            request.sign = sign;
        }
        return request;
    }
}
