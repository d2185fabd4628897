/*
 * Keeps the state for showing content on a second screen: an Android Presentation, the Display it
 * targets, an outer Context, and a shown flag that starts false.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using static Android.Graphics.Bitmap;
using Android.OS;
using DALLALIN.RENRIRA.AndroidClient.Common;
using Java.Lang;
using Android.Content.PM;
using DALLALIN.RENRIRA.AndroidCommon;
using AndroidX.Core.View;
using Microsoft.Maui.Platform;
using Android.App;

namespace DALLALIN.RENRIRA.AndroidClient.Platforms.Android
{
    public class SecondaryDisplayManager
    {
        private Presentation _presentation;
        private Display _display;
        private Context _outContext;
        private bool _isShow = false;
    }
}
