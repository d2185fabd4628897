/*
 * Checks one BaseDataService.StoreList call end to end against an HttpListener placed where the
 * app's API URL points. It checks the posted multipart part, the headers, the compressed keyword
 * and the MD5 signature. It then answers with a compressed ResponseData envelope and checks that
 * the call turns it into one store.
 */
using System.Net;
using System.Text;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.APIs;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Api.BaseData;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// BaseApi's wire form: a multipart part "model" holding the signed RequestData with compressed data,
/// answered by the ResponseData envelope.
/// </summary>
[Collection("api")]
public class SelvitiaBusinessTests
{
    [Fact]
    public async Task ServicePostsSignedCompressedModelAndReadsEnvelope()
    {
        // Listens under /app/ on the port that TestPlatform's static setup put into
        // SELVITIA_API_URL, so the app's request reaches this listener.
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{TestPlatform.ApiPort}/app/");
        listener.Start();
        // Makes a container with a memory cache and DataCache the current platform services before
        // the service call runs.
        TestPlatform.UseServices(new ServiceCollection().AddMemoryCache().AddSingleton<DataCache>().BuildServiceProvider());
        // The tenant id must come back as a header, and the app secret is the key the signature
        // below is checked with.
        BusinessConsts.LoginUser = new LoginUserVModel { TenantId = "T1", AppKey = "key", AppSecret = "secret", Worker = new WorkerVModel { no = "W1" }, OprStore = new StoreVModel { code = "S1" } };

        // Started but not awaited, so the listener can accept the request it sends.
        var call = new BaseDataService(new BaseDataApi()).StoreList(new BaseDataRequest { keyword = "总店" });
        var request = listener.GetContextAsync();
        // Fails if the call ends first or nothing arrives within 30 seconds, instead of hanging.
        Assert.Same(request, await Task.WhenAny(request, call, Task.Delay(TimeSpan.FromSeconds(30))));
        var context = await request;

        Assert.Equal("T1", context.Request.Headers["tenantId"]);
        Assert.Equal("1", context.Request.Headers["compress"]);
        var boundary = HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(context.Request.ContentType).Boundary).Value;
        var section = await new MultipartReader(boundary, context.Request.InputStream).ReadNextSectionAsync();
        Assert.Contains("name=model", section.ContentDisposition);
        var model = JsonConvert.DeserializeObject<RequestData>(await new StreamReader(section.Body).ReadToEndAsync());
        Assert.Equal("store.list", model.name);
        Assert.Equal("总店", JObject.Parse(CompressUtil.UnCompressString(model.data))["keyword"].ToString());
        // Rebuilds the signed text as each sorted key followed by its value, with no separator
        // (pairs a=1 and b=2 give "a1b2"); it is wrapped in the secret on both sides before MD5.
        var signed = string.Concat(model.GetSortedDic().Select(o => o.Key + o.Value));
        Assert.Equal(SecurityUtil.ToMD5("secret" + signed + "secret"), model.sign);

        // The payload sits only in compress_data with compress set, so the store list depends on
        // the client uncompressing it.
        var answer = JsonConvert.SerializeObject(new ResponseData<object>
        {
            compress = true,
            compress_data = CompressUtil.CompressString("[{\"id\":1,\"name\":\"总店\"}]"),
        });
        var bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.ContentType = "application/json";
        await context.Response.OutputStream.WriteAsync(bytes);
        // Ends the response; the pending call is awaited only after this.
        context.Response.Close();

        var stores = await call;
        Assert.Equal("总店", Assert.Single(stores).name);
    }
}
