/*
 * Static helper that runs a camera beside the scale and keeps its latest frame as a bitmap.
 * OpenCamera tears down the earlier camera and RenderScript objects, builds a new YUV-to-RGB
 * intrinsic, and opens camera 0 at the wrapper's 640x480 size with a preview callback. Each
 * preview frame is converted by RenderScript into an ARGB bitmap held in a shared static field.
 * SaveCameraImage writes that bitmap as PNG to the cache directory and returns it as a base64 data
 * string. The RenderScript context and intrinsic must exist before frames arrive, because the
 * callback builds its allocations from them on the first frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Hardware;
using Android.Renderscripts;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using NLog;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using AImage = Android.Graphics.Image;
using Camera = Android.Hardware.Camera;
using FileInputStream = Java.IO.FileInputStream;

namespace DALLALIN.RENRIRA.AndroidBusiness.AISteelyard;

public static class AISteelyardUtil
{
    /// <summary>
    /// The single camera wrapper, replaced on every OpenCamera call; DisposeCamera closes it before
    /// a new one is built.
    /// </summary>
    private static CameraWrapper mCamera;
    private static CamePreviewCallback mCamePreviewCallback;

    public static async Task Start()
    {
        await Task.CompletedTask;
    }

    public static void OpenCamera()
    {
        // Closes the previous camera and frees the allocations, context and intrinsic. Because
        // allocationIn becomes null, the first frame after this open rebuilds both allocations
        // against the new context below.
        DisposeCamera();

        // Both objects must exist before preview starts, since OnPreviewFrame uses them. The U8_4
        // element matches the RGBA_8888 output allocation.
        renderScript = RenderScript.Create(Microsoft.Maui.ApplicationModel.Platform.CurrentActivity);
        yuvToRgbIntrinsic = ScriptIntrinsicYuvToRGB.Create(renderScript, Android.Renderscripts.Element.U8_4(renderScript));

        if (mCamePreviewCallback != null)
        {
            mCamePreviewCallback.Dispose();
            mCamePreviewCallback = null;
        }

        // A fresh callback is built for each open, and the old one is disposed first.
        mCamePreviewCallback = new CamePreviewCallback();
        mCamera = new CameraWrapper(Microsoft.Maui.ApplicationModel.Platform.CurrentActivity, mCamePreviewCallback);

        // Opening also applies the NV21 parameters and starts the preview, so frames begin
        // reaching the callback after this call.
        mCamera.OpenCamera(0, CameraWrapper.WIDTH, CameraWrapper.HEIGHT);  
    }

    private static        Logger                              logger                         = LogManager.GetCurrentClassLogger();
    private static        AIApiType                           aIApiType                      = default(AIApiType);
    /// <summary>
    /// Set by StartWeihtMonitor; a second call returns early while it is true.
    /// </summary>
    private static        bool                                isStartMonitor                 = false;
    /// <summary>
    /// Previous recognition result, used only to silence repeated empty results.
    /// </summary>
    private static        List<string>                        lastRecognizeProductIds        = null;

    /// <summary>
    /// 开启重量变化监控
    /// </summary>
    public static void StartWeihtMonitor() 
    {
        if (isStartMonitor) 
        {
            return;
        }
        isStartMonitor = true;
    }

    /// <summary>
    /// 模型匹配，这里直接返回0
    /// </summary>
    public static long StudyModelMatching()
    {
        // Both branches return 0.
        if (aIApiType == AIApiType.Empty)
        {
            return 0;
        }

        return 0;
    }

    /// <summary>
    /// 强制添加识别请求
    /// </summary>
    public static void AddMatchingRequestForcibly()
    {
        // Only the ShangJingWan type triggers a recognition request; any other type does nothing.
        if (aIApiType == AIApiType.ShangJingWan)
        {
            Recognize();
        }
    }

    private static void Recognize()
    {
    }

    /// <summary>
    /// 对在称上的商品进行识别，返回识别后的结果
    /// </summary>
    /// <param name="productIds">商品ID 集合</param>
    private static void RecognizeResult(List<string> productIds)
    {
        // An event is sent unless both the new and the previous result are null. Example: a list,
        // then null, then null sends the list, sends null once, then stays silent. Non-null lists
        // are sent even when they repeat.
        if (productIds == null && lastRecognizeProductIds == null)
        {
            //两次都没有识别到
            return;
        }

        lastRecognizeProductIds = productIds;

        EventsManager.MsgEvent.Send("AISteelyard_RecognizeResult", productIds);
    }

    /// <summary>
    /// 保存摄像头当前图像
    /// </summary>
    public static async Task<String> SaveCameraImage()
    {
        // Null until the first preview frame has been converted.
        if (mCameraImage == null)
        {
            return String.Empty;
        }
        // Local copy of the reference, because the preview callback assigns a new bitmap to the
        // field on every frame.
        var bitmap = mCameraImage;

        string path = System.IO.Path.Combine(FileSystem.Current.CacheDirectory, CAMERA_IMAGE_NAME);
        try
        {
            // FileMode.OpenOrCreate does not truncate, so the old file is deleted first; otherwise
            // a shorter image would keep trailing bytes from the earlier one.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            using (var sw = new FileStream(path, FileMode.OpenOrCreate))
            {
                using (var ms = new MemoryStream())
                {
                    // Bytes are written only when Compress succeeds; otherwise an empty file is
                    // left at the path.
                    if (bitmap.Compress(Bitmap.CompressFormat.Png, 100, ms))
                    {
                        await sw.WriteAsync(ms.ToArray());
                        await sw.FlushAsync();
                    }
                    await ms.DisposeAsync();
                }
                await sw.DisposeAsync();
            }
        }
        catch (Exception ex)
        {
            // Failures are logged, not rethrown, and the method still checks for the file below.
            LogUtil.Error("保存图片错误！", ex);
        }
        // The saved file is read back in full and base64-encoded behind a data-URI prefix. A
        // missing file or a read failure returns an empty string.
        if (File.Exists(path))
        {
            try
            {
                Java.IO.File file = new Java.IO.File(path);
                FileInputStream inputFile = new FileInputStream(file);
                byte[] buffer = new byte[file.Length() + 1];
                inputFile.Read(buffer);
                inputFile.Close();
                return "data:image/jpeg;base64, " + Convert.ToBase64String(buffer);
            }
            catch (Exception ex)
            {
                LogUtil.Error("图片转base64错误", ex);
            }
        }
        return String.Empty;
    }

    /// <summary>
    /// 商品标记，当前不做处理
    /// </summary>
    public static bool MarkProduct(ProductExt product)
    {
        return false;
    }

    public static AIApiType CurrentApiType
    {
        get { return AISteelyardUtil.aIApiType; }
    }

    public static void UnInitAIEngine()
    {
    }

    #region * 摄像头图像处理

    // 基于图像预览的数据，通过着色器处理(YUV转BRG)

    /// <summary>
    /// 释放摄像头资源
    /// </summary>
    private static void DisposeCamera()
    {
        // Each resource is nulled after disposal, so the open path and the frame callback treat it
        // as absent. One try wraps every step, so an exception skips the remaining steps and is
        // only logged.
        try
        {
            if (mCamera != null)
            {
                mCamera.CloseCamera();
            }
            if (allocationIn != null)
            {
                allocationIn.Dispose();
                allocationIn = null;
            }
            if (allocationOut != null)
            {
                allocationOut.Dispose();
                allocationOut = null;
            }
            if (renderScript != null)
            {
                renderScript.Dispose();
                renderScript = null;
            }
            if (yuvToRgbIntrinsic != null)
            {
                yuvToRgbIntrinsic.Dispose();
                yuvToRgbIntrinsic = null;
            }
        }
        catch (Exception ex)
        {
            LogUtil.Error("释放摄像头资源错误", ex);
        }
    }

    /// <summary>
    /// 定义摄像头图像帧类
    /// </summary>
    private class CamePreviewCallback : Java.Lang.Object, Camera.IPreviewCallback
    {
        /// <summary>
        /// Runs for each preview frame. The input allocation is sized from data.Length; NV21 at
        /// 640x480 gives 640*480*3/2 = 460800 bytes. The output is sized from the wrapper's
        /// constants.
        /// </summary>
        public void OnPreviewFrame(byte[] data, Camera camera)
        {
            if (allocationIn == null) // 初始化渲染脚本
            {
                // 初始化allocationIn
                var typeBuilder = new Android.Renderscripts.Type.Builder(renderScript, Android.Renderscripts.Element.U8(renderScript)).SetX(data.Length);
                allocationIn = Allocation.CreateTyped(renderScript, typeBuilder.Create(), AllocationUsage.Script);
                // 初始化allocationOut
                var type = new Android.Renderscripts.Type.Builder(renderScript, Android.Renderscripts.Element.RGBA_8888(renderScript)).SetX(CameraWrapper.WIDTH).SetY(CameraWrapper.HEIGHT);
                allocationOut = Allocation.CreateTyped(renderScript, type.Create(), AllocationUsage.Script);
            }
            // Each frame gets a new bitmap rather than reusing the previous one.
            mCameraImage = Bitmap.CreateBitmap(CameraWrapper.WIDTH, CameraWrapper.HEIGHT, Bitmap.Config.Argb8888);

            // The raw frame is copied in, set as the intrinsic's input, converted over the whole
            // output allocation, then copied into the bitmap.
            allocationIn.CopyFrom(data);
            yuvToRgbIntrinsic.SetInput(allocationIn);
            yuvToRgbIntrinsic.ForEach(allocationOut);
            allocationOut.CopyTo(mCameraImage);
        }
    }

    /// <summary>
    /// State shared between the static methods and the frame callback.
    /// </summary>
    private static         Bitmap         mCameraImage;
    private static         Allocation     allocationIn;
    private static         Allocation     allocationOut;
    private static         RenderScript   renderScript;
    private static         ScriptIntrinsicYuvToRGB   yuvToRgbIntrinsic;

    // 生成的图片名称
    public const string CAMERA_IMAGE_NAME = "dallalin_camera_img.png";

    #endregion

    private static async Task UploadCDKeyUsed()
    {
        // Uploads only for the ShangJingWan type and when the "aikeycode" global config value is
        // not blank.
        if (AISteelyardUtil.aIApiType == AIApiType.ShangJingWan && !string.IsNullOrWhiteSpace(BusinessDataCache.Cache.GlobalConfigStringValue("aikeycode")) )
        {
            AISteelyardApi aISteelyardApi = new AISteelyardApi();
            await aISteelyardApi.UploadCDKeyUsed();
        }
    }
    
    public static void ClearRequestId() 
    {
    }
}
