/*
 * Starts StandInServer with its data folder and seed.json, builds the app through MainApplication,
 * then logs in through CommonService, first with a wrong password and then with the right one. The
 * refused login must throw and leave no login user. The accepted one sets the worker, and a later
 * StoreList call returns stores.
 */
using Android.Runtime;
using DALLALIN.RENRIRA.SELVITIA.Business;
using DALLALIN.RENRIRA.SELVITIA.Business.Services;
using DALLALIN.RENRIRA.SELVITIA.Client;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using StandIn.Server;
using Xunit;

namespace DALLALIN.RENRIRA.Tests;

/// <summary>
/// The login job through the app's own services, as its start registers them, against the server stand-in.
/// </summary>
[Collection("api")]
public class SelvitiaLoginTests
{
    [Fact]
    public async Task WorkerLogsInWithRightPasswordOnly()
    {
        await using var server = await StandInServer.StartAsync($"http://127.0.0.1:{TestPlatform.ApiPort}", Path.Combine(TestPlatform.DataDir, "server"), Path.Combine(AppContext.BaseDirectory, "seed.json"));
        // OnCreate makes the app's container current, and the services below are taken from it.
        new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
        var common = IPlatformApplication.Current.Services.GetRequiredService<CommonService>();
        // Cleared first, so the null check after the refused login shows that the refused login
        // set nothing.
        BusinessConsts.LoginUser = null;

        var refused = await Assert.ThrowsAsync<MessageException>(() => common.Login(new LoginVModel { tenantId = "1001", userName = "admin", password = "wrong" }, false));
        Assert.Equal("用户名或密码错误", refused.Message);
        Assert.Null(BusinessConsts.LoginUser);

        await common.Login(new LoginVModel { tenantId = "1001", userName = "admin", password = "123456" }, false);
        Assert.Equal("admin", BusinessConsts.LoginUser.Worker.no);
        Assert.NotEmpty(await IPlatformApplication.Current.Services.GetRequiredService<BaseDataService>().StoreList(new()));
    }
}
