/*
 * Wraps the legacy Android camera for frame capture without an on-screen preview. The constructor
 * stores the context and frame callback and creates an offscreen SurfaceTexture. OpenCamera opens
 * the device if needed, applies NV21 parameters at the requested size, and starts the preview that
 * feeds the callback. CloseCamera stops the preview, detaches the callback and releases the
 * device. A failed open shows a toast and leaves no camera, so a later StartPreview returns false.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Hardware;
using DALLALIN.RENRIRA.AndroidCommon;
using CommunityToolkit.Maui.Alerts;
using Microsoft.Maui.ApplicationModel;
using Camera = Android.Hardware.Camera;

namespace DALLALIN.RENRIRA.AndroidBusiness.AISteelyard;

/// <summary>
/// 摄像头工具类
/// 描述：处理摄像头打开、关闭、图像预览、flash显示隐藏等问题
/// </summary>
public class CameraWrapper
{
    /// <summary>
    /// Null while closed or after a failed open; CameraIsOK reports exactly this.
    /// </summary>
    private Camera mCamera;
    private SurfaceTexture mPreviewSurface;
    private Camera.IPreviewCallback mPreviewCallback;

    #region 外部属性和变量
    /// <summary>
    /// 摄像头状态
    /// </summary>
    public bool CameraIsOK
    {
        get
        {
            return mCamera != null;
        }
    }

    /// <summary>
    /// 摄像头上下文
    /// </summary>
    public Context mContext;
    /// <summary>
    /// 图像预览状态
    /// </summary>
    public bool isPreviewing;

    /// <summary>
    /// AISteelyardUtil sizes its output allocation and bitmap from these, so they must match the
    /// preview size passed to OpenCamera.
    /// </summary>
    public static readonly int WIDTH = 640;
    public static readonly int HEIGHT = 480;
    #endregion

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="context">上下文</param>
    public CameraWrapper(Context context, Camera.IPreviewCallback previewCallback)
    {
        mContext = context;
        // An offscreen texture gives the preview a target; the legacy camera needs one before
        // frames flow.
        mPreviewSurface = new SurfaceTexture(0);
        mPreviewCallback = previewCallback;
    }

    /// <summary>
    /// 打开摄像头
    /// </summary>
    public void OpenCamera(int cameraID, int imgWidth, int imgHeight)
    {
        // If a camera is already open, Camera.Open is skipped, and the parameters are reapplied
        // and the preview restarted.
        if (mCamera == null)
        {
            try
            {
                mCamera = Camera.Open(cameraID);
            }
            catch
            {
                // The toast is shown on the main thread and not awaited, so OpenCamera returns at
                // once.
                _ = MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    ObjectExtend.TryParseDoubleForIdiom(14, out double fontsize);
                    await Toast.Make("Camera ID:" + cameraID + " 打开失败，请重试", CommunityToolkit.Maui.Core.ToastDuration.Long, fontsize).Show();
                });

                mCamera = null;
                return;
            }
        }
        // Parameters are set before preview so the first frames already arrive as NV21 at the
        // requested size.
        UpdateCameraParameters(imgWidth, imgHeight);
        StartPreview();
    }

    /// <summary>
    /// 关闭摄像头
    /// </summary>
    public void CloseCamera()
    {
        if (mCamera != null)
        {
            // The preview is stopped and its callback detached before release.
            StopPreview();
            mCamera.Release();
            mCamera = null;
        }
    }

    /// <summary>
    /// 开始预览
    /// </summary>
    public bool StartPreview()
    {
        if (mCamera == null)
            return false;
        // The callback is attached before the preview starts so no early frames are missed.
        mCamera.SetPreviewCallback(mPreviewCallback);
        mCamera.StartPreview();
        isPreviewing = true;
        return true;
    }

    /// <summary>
    /// 关闭预览
    /// </summary>
    public bool StopPreview()
    {
        if (mCamera != null)
        {
            mCamera.StopPreview();
            mCamera.SetPreviewCallback(null);
        }
        // Cleared and true returned even when no camera is open.
        isPreviewing = false;
        return true;
    }

    /// <summary>
    /// 更改相机参数
    /// 在打开摄像头的时候，要配置一系列参数
    /// 例如，图像预览大小、聚焦结构、白平衡...
    /// </summary>
    private void UpdateCameraParameters(int imgWidth, int imgHeight)
    {
        if (mCamera == null)
            return;
        try
        {
            // A failure anywhere in this block is only logged. The preview texture is set last in
            // the same block, so it is skipped when an earlier call throws.
            Camera.Parameters campara = mCamera.GetParameters();
            campara.SetPreviewSize(imgWidth, imgHeight);
            //使用NV21格式
            campara.PreviewFormat = ImageFormatType.Nv21;

            //设置闪光灯
            IList<string> flashModes = campara.SupportedFlashModes;
            // Each optional mode is set only when its supported list is non-null and contains it.
            if (flashModes != null)
            {
                if (flashModes.Contains(Camera.Parameters.FlashModeOff))
                {
                    //关闪光灯
                    campara.FlashMode = Camera.Parameters.FlashModeOff;
                }
            }
            IList<string> focusModes = campara.SupportedFocusModes;
            //设置自动对焦
            if (focusModes != null)
            {
                if (focusModes.Contains(Camera.Parameters.FocusModeContinuousPicture))
                {
                    campara.FocusMode = Camera.Parameters.FocusModeAuto;
                }
            }
            //设置白平衡
            IList<string> whiteBlances = campara.SupportedWhiteBalance;
            if (whiteBlances != null)
            {
                if (whiteBlances.Contains(Camera.Parameters.WhiteBalanceAuto))
                {
                    campara.WhiteBalance = Camera.Parameters.WhiteBalanceAuto;
                }
            }
            //设置参数内容
            mCamera.SetParameters(campara);

            //设置显示窗口
            mCamera.SetPreviewTexture(mPreviewSurface);
        }
        catch (Exception ex)
        {
            LogUtil.Error("设置摄像头参数错误", ex);
        }
    }
}
