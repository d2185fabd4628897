/*
 * Converts lengths between millimetres, printer dots and screen pixels. Dots per millimetre come
 * from a fixed table keyed by printer dpi. Pixels use an assumed 160 pixels per inch. Pixel-to-dot
 * conversion passes through millimetres: PixelsToDots(60, 300) gives 60 / 6 = 10 mm, then 10 × 12
 * = 120 dots.
 */
using System;
namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine;
using NLog;

/// <summary>
/// 打印时用到的工具类
/// </summary>
public static class DpiUtils
{
    private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

    private static float _dpi = -1f;

    /// <summary>
    /// 根据dpi获取1毫米对打印机内印的点数:8M点对应8,12M点对应12,24M点对应24
    /// </summary>
    /// <param name="dpi"></param>
    /// <returns></returns>
    public static int getOneMmPointInt(int dpi)
    {
        // Any dpi other than 200, 203, 300 or 600 yields 0, so every dot value computed from it
        // collapses to 0.
        int num = 0;
        switch (dpi)
        {
            case 200:
            case 203:
                num = 8;
                break;
            case 300:
                num = 12;
                break;
            case 600:
                num = 24;
                break;
        }
        return num;
    }

    public static int PixelsToDots(int pixel, int dpi)
    {
        double length = PixelsWidthToMillimeters(pixel);
        return MillimetersToDots(dpi, length);
    }

    public static int GetStrNumOneRow(int printerDpi, double milli)
    {
        // Integer division: 80 mm at 203 dpi is 640 dots, and 640 / 12 = 53.
        return MillimetersToDots(printerDpi, milli) / 12;
    }

    /// <summary>
    /// 换算
    /// </summary>
    /// <param name="milli"></param>
    /// <returns></returns>
    public static int MillimetersToDots(int dpi, double milli)
    {
        int oneMmPointInt = getOneMmPointInt(dpi);
        // Convert.ToInt32 rounds to nearest with ties to even, so 2.5 dots becomes 2.
        return Convert.ToInt32(milli * oneMmPointInt);
    }

    public static double PixelsWidthToMillimeters(int pixel)
    {
        double num = MillimetersToPixelsWidth(1.0);
        return (double)pixel / num;
    }

    public static int DotsToPixels(int dots, int dpi)
    {
        int oneMmPointInt = getOneMmPointInt(dpi);
        return Convert.ToInt32(MillimetersToPixelsWidth((double)dots / (double)oneMmPointInt));
    }

    public static int MillimetersToPixelsWidth(double length)
    {
        // The pixel density is fixed at 160 on first use, so 1 mm maps to round(6.30) = 6 pixels.
        if ((double)_dpi == -1.0)
        {
            _dpi = 160f;
        }
        return Convert.ToInt32(_dpi / 25.4 * length);
    }
}
