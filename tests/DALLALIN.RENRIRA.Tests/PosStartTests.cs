/*
 * Walks the POS start path against the in-process server: app startup, table creation, cache load,
 * device registration, a refused and an accepted login, and the data download. The steps run in
 * that order because each uses what the previous one saved, such as the registration saved as
 * Authc before login.
 */
using Android.Runtime;
using DALLALIN.RENRIRA.AndroidBusiness;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidModel;
using DALLALIN.RENRIRA.AndroidModel.VModels.Api;
using DALLALIN.RENRIRA.SELVITIA.Common;
using Microsoft.Maui.ApplicationModel;
using StandIn.Server;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The POS start path against the server stand-in: the app starts, a device registers, a worker logs in
/// (a wrong password is refused with the server's message) and the data download fills the local database.
/// </summary>
[Collection("api")]
public class PosStartTests
{
    [Fact]
    public async Task DeviceRegistersWorkerLogsInAndDataDownloads()
    {
        await using var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", Path.Combine(TestPlatform.DataDir, "server"), Path.Combine(AppContext.BaseDirectory, "seed.json"));
        new DALLALIN.RENRIRA.AndroidClient.MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        await new InitBusiness().CreateTables();
        await BusinessDataCache.LoadCache(_ => { });

        var authc = await new CommonApi().Register("1001", "001", BusinessConsts.CurrentTerminalType, AppInfo.VersionString);
        await BusinessDataCache.Cache.Save(authc.CopyFrom<RegiserResponse, Authc>());
        await BusinessDataCache.Cache.UpdateCache<Authc>();
        // The store number comes from the registration just cached.
        Assert.Equal("001", BusinessConsts.StoreNo);

        var refused = await new CommonApi().Login(new { WorkerNo = "1001", Password = "bad" });
        // A wrong password yields the server's message in Item2 rather than an exception.
        Assert.Equal("工号或密码错误", refused.Item2);
        var login = await new CommonApi().Login(new { WorkerNo = "1001", Password = "123456" });
        // Item1 is 0 on success; Item3 carries the worker that later calls rely on.
        Assert.Equal(0, login.Item1);
        BusinessConsts.Worker = login.Item3;

        var downloaded = false;
        // The completion callback reports whether the download succeeded.
        var business = new DownloadDataBusiness(true) { OnDownloadComplateEvent = (result, _) => downloaded = result };
        await business.StartDownload();
        Assert.True(downloaded);
        Assert.NotEmpty(ProductBusiness.Instance.GetPosCanSaleProduct());
    }
}
