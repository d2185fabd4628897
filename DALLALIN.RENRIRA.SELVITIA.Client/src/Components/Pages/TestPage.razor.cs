/*
 * Defines the page at /test by building its render tree by hand. It draws a row of buttons through
 * AddButton, each tied to a handler that exercises a base-page helper: navigation, a loading
 * overlay, info, error and alert messages, barcode scanning, store selection and countdown
 * overlays. Below the buttons sits a number input bound to val. The input writes each new value
 * back to val before calling ValueChangedAter.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using DALLALIN.RENRIRA.SELVITIA.Client.Common;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps.Dialog;
using DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages.Common.OverlayPage;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Pages;

/// <summary>
/// 测试页
/// </summary>
[Route("/test")]
public class TestPage : BasePage
{
  [Inject] private OverlayCompService overlayCompService { get; set; } = null!;

  /// <summary>
  /// Starts at 99, which lies inside the input's 10 to 100 bounds.
  /// </summary>
  private int? val = 99;

  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    var min = 10;
    var max = 100;

    AddButton(builder, 0, "首页", ButtonOnClick);
    AddButton(builder, 1, "登录", async () => await NavigateTo("login", ""));
    AddButton(builder, 2, "测试", async () => await NavigateTo("about", ""));
    AddButton(builder, 3, "加载中。。。", Loading);
    AddButton(builder, 4, "信息提示", ShowInfo);
    AddButton(builder, 5, "错误提示", ShowError);
    AddButton(builder, 6, "提示框", ShowAlert);
    AddButton(builder, 7, "确认框", ShowConfirm);
    AddButton(builder, 8, "扫码", Scanning);
    AddButton(builder, 9, "门店选择", SelectStore);
    AddButton(builder, 10, "渲染", () =>
    {
      // Forces a re-render only; no state changes first.
      StateHasChanged();
      return Task.CompletedTask;
    });
    AddButton(builder, 11, "倒计时", CountDown);
    AddButton(builder, 12, "倒计时(封装)", CountDownOther);

    // Sequence numbers start at 20 so they stay clear of the button regions, which use 0 to 12.
    builder.OpenComponent<NumberInputComp<int?>>(20);
    // The int bounds are passed as decimal? values.
    builder.AddComponentParameter(21, "Min", (decimal?)min);
    builder.AddComponentParameter(22, "Max", (decimal?)max);
    builder.AddComponentParameter(23, "Value", val);
    // Making the callback with this as receiver lets Blazor re-render the page after the handler
    // runs, so the stored val flows back into Value.
    builder.AddComponentParameter(24, "ValueChanged", EventCallback.Factory.Create<int?>(this, async value =>
    {
      val = value;
      await ValueChangedAter();
    }));
    builder.CloseComponent();
  }

  private void AddButton(RenderTreeBuilder builder, int sequence, string text, Func<Task> onClick)
  {
    // The region gives each button its own sequence scope, so every button can reuse the inner
    // numbers 0 to 5.
    builder.OpenRegion(sequence);
    builder.OpenComponent<MudButton>(0);
    builder.AddComponentParameter(1, "Variant", MudBlazor.Variant.Filled);
    builder.AddComponentParameter(2, "Color", MudBlazor.Color.Primary);
    builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
    builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
    builder.CloseComponent();
    // Emits a line break between buttons, so they are separated by whitespace in the markup.
    builder.AddMarkupContent(5, "\r\n");
    builder.CloseRegion();
  }

  private Task ValueChangedAter()
  {
    return Task.CompletedTask;
  }

  private async Task Loading()
  {
    // Runs a 5-second delay inside InvokeInLoading with the text "加载中...".
    await InvokeInLoading(async () => { await Task.Delay(5000); }, null, "", "", DialogType.CommonConfirm, null, true, true, "加载中...");
  }

  private async Task ShowInfo()
  {
    await ShowInfo("这是一个提醒");
  }

  private async Task ShowError()
  {
    await ShowError("这是一个错误");
  }

  private async Task ShowAlert()
  {
    await Alert("这是一个警告", "提示", true);
  }

  private Task ShowConfirm()
  {
    return Task.CompletedTask;
  }

  private async Task Scanning()
  {
    var code = await BarcodeReader.Scanning();
    // A null or empty scan result counts as nothing scanned.
    if (StringExtend.IsNullOrEmpty(code))
    {
      await ShowInfo("没有扫到条码");
    }
    else
    {
      await ShowInfo("扫到条码：" + code);
    }
  }

  private async Task SelectStore()
  {
    // Opens the store picker with no parameters; a null result means the overlay closed without a
    // choice.
    var store = await overlayCompService.ShowPageAsync<SelectStoreOverlayPage, StoreVModel>(new Dictionary<string, object>(), false);
    if (store != null)
    {
      await ShowInfo(store.name);
    }
    else
    {
      await ShowInfo("没有选择");
    }
  }

  private Task ButtonOnClick()
  {
    // Navigates to the relative URI "home" without forcing a reload and without replacing the
    // history entry.
    NavigationManager.NavigateTo("home", false, false);
    return Task.CompletedTask;
  }

  private async Task CountDown()
  {
    // After 5 seconds the token fires and stops the overlay, well before its 15-second Duration.
    var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(5));
    OverlayComReference reference = null!;
    // The callback reads reference when it fires, not when it is registered, so it sees the value
    // assigned below; await using removes the registration once the method returns.
    await using var registration = cancellationTokenSource.Token.Register(() =>
    {
      if (reference.OverlayComp is CountDownLoadingComp comp)
      {
        comp.Stop();
      }
    });

    reference = await OverlayCompService.ShowPageAsync<CountDownLoadingComp>(new Dictionary<string, object>
    {
      ["TipMsg"] = "支付中，请稍候...",
      ["Duration"] = 15,
      ["OnStop"] = new Func<Task>(async () => { await ShowInfo("计时结束"); })
    }, false);
    // Waiting here keeps the registration alive until the overlay finishes.
    await reference.Result;
  }

  private async Task CountDownOther()
  {
    // The outer await gets the overlay reference from the base CountDown helper, and the inner
    // await waits for the overlay's Result.
    await (await CountDown(10, async () => { await ShowInfo("计时结束"); }, "倒计时...", 0)).Result;
  }
}
