/*
 * Starts the app: after loading its XAML it hooks up the crash handler and registers code-page
 * encodings. It also makes every default Newtonsoft.Json serializer share one settings object,
 * built on first use. Then it opens a single titled window that shows MainPage.
 */
using System.Text;
using Microsoft.Maui.Controls.Xaml;
using Newtonsoft.Json;
using DALLALIN.RENRIRA.SELVITIA.Client.Platforms.android;
using DALLALIN.RENRIRA.SELVITIA.Common;
using DALLALIN.RENRIRA.SELVITIA.Common.Json;

namespace DALLALIN.RENRIRA.SELVITIA.Client;

#pragma warning disable CS0105 // using 指令先前在此命名空间中出现过
using Microsoft.Maui.Controls;
using System;
using Microsoft.Maui.ApplicationModel;
using System.Text;
using System.Collections.Concurrent;
using Device = Microsoft.Maui.Controls.Device;
#pragma warning restore CS0105 // using 指令先前在此命名空间中出现过
public partial class App : Application
{
	private static JsonSerializerSettings _jsonSetting;
	public App()
	{
		InitializeComponent();
		// 注册未捕获异常
		CrashHandler.Instance.Init(Platform.AppContext);
		// 处理GBK编码的内容
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		
		// The factory builds the settings on its first call and returns the same instance on every
		// later call. So DefaultJsonSetting.SetDefaultSetting is applied once, and any change made
		// to _jsonSetting affects every default serializer.
		JsonConvert.DefaultSettings = () =>
		{
			if (_jsonSetting == null)
			{
				_jsonSetting = new JsonSerializerSettings();
				DefaultJsonSetting.SetDefaultSetting(_jsonSetting);
			}

			return _jsonSetting;
		};
	}

	protected override Window CreateWindow(IActivationState? activationState)
	{
		return new Window(new MainPage())
		{
			Title = "荟管店"
		};
	}
}
