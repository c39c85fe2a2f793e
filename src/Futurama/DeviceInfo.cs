/*
 * Classifies the device as phone or tablet from its physical screen diagonal, which is read once
 * from the Android display metrics and then cached. The type getter calls FetchMetricsAndroid,
 * which fills static metric properties through Java interop, then compares ScreenSizeInch with a
 * 7-inch threshold. Failures fall back to phone. The None value marks the cache as not yet filled.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public static class DeviceInfo
    {
        /// <summary>
        /// Diagonals up to and including this value count as phones. For example, a 1080x1920
        /// screen at 400 dpi each way is 2.7 by 4.8 inches, about 5.5 inches diagonal, so Phone. A
        /// 1600x2560 screen at 320 dpi is 5 by 8 inches, about 9.4 diagonal, so Tablet.
        /// </summary>
        private const float TABLET_MIN_SCREEN_SIZE_INCH = 7.0f;

        private static DeviceType _type = DeviceType.None;

        public static DeviceType type
        {
            get
            {
                if (_type == DeviceType.None)
                {
                    try
                    {
                        DisplayMetricsAndroid.FetchMetricsAndroid();
                        // Off Android, or when a metric is not positive, FetchMetricsAndroid
                        // leaves ScreenSizeInch untouched. On first use that value is 0, so the
                        // result is Phone without any exception.
                        _type = DisplayMetricsAndroid.ScreenSizeInch <= TABLET_MIN_SCREEN_SIZE_INCH ? DeviceType.Phone : DeviceType.Tablet;
                        
                        Log.InfoFormat("DEVICE INFO : HEIGH_PIXELS = {0}, WIDTH_PIXELS = {1}, XDPI = {2}, YDPI = {3}, SCREEN_SIZE_INCH = {4}", 
                            DisplayMetricsAndroid.HeightPixels, DisplayMetricsAndroid.WidthPixels,
                            DisplayMetricsAndroid.XDPI, DisplayMetricsAndroid.YDPI, DisplayMetricsAndroid.ScreenSizeInch);
                    }
                    catch (System.Exception)
                    {
                        // Any interop error, such as a missing Java class or method, lands here.
                        // The phone fallback is cached just like a measured result, so later reads
                        // do not retry.
                        Log.Warning("DEVICE INFO: FAILED TO DETERMINE SCREEN SIZE FROM JAVA CODE -> USING PHONE");
                        _type = DeviceType.Phone;
                    }

                    Log.InfoFormat("DEVICE INFO : DEVICE TYPE = {0}", _type);
                }

                return _type;
            }
        }

        public enum DeviceType
        {
            None,
            Phone,
            Tablet
        }

        public class DisplayMetricsAndroid
        {
            public static float Density { get; protected set; }
            public static int DensityDPI { get; protected set; }
            public static int HeightPixels { get; protected set; }
            public static int WidthPixels { get; protected set; }
            public static float ScaledDensity { get; protected set; }
            public static float XDPI { get; protected set; }
            public static float YDPI { get; protected set; }
            public static float ScreenSizeInch { get; protected set; }

            public static void FetchMetricsAndroid()
            {
                // Returns without touching the properties, so on other platforms they keep their
                // previous values, which are zero unless set earlier.
                if (UnityEngine.Application.platform != RuntimePlatform.Android)
                {
                    return;
                }

                // Each using block disposes its Java reference when it ends, innermost first,
                // releasing the handle the wrapper holds.
                using (var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (new AndroidJavaClass("android.util.DisplayMetrics"))
                    {
                        using (var displayMetrics = new AndroidJavaObject("android.util.DisplayMetrics"))
                        {
                            using (
                                var currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                using (var windowManager = currentActivity.Call<AndroidJavaObject>("getWindowManager"))
                                {
                                    using (
                                        var defaultDisplay =
                                            windowManager.Call<AndroidJavaObject>("getDefaultDisplay"))
                                    {
                                        // getMetrics fills the passed DisplayMetrics object in
                                        // place, so the fields below are read from displayMetrics
                                        // after the call rather than from a return value.
                                        defaultDisplay.Call("getMetrics", displayMetrics);

                                        Density = displayMetrics.Get<float>("density");
                                        DensityDPI = displayMetrics.Get<int>("densityDpi");
                                        HeightPixels = displayMetrics.Get<int>("heightPixels");
                                        WidthPixels = displayMetrics.Get<int>("widthPixels");
                                        ScaledDensity = displayMetrics.Get<float>("scaledDensity");
                                        XDPI = displayMetrics.Get<float>("xdpi");
                                        YDPI = displayMetrics.Get<float>("ydpi");

                                        // The guard stops the divisions below from producing
                                        // infinity or NaN when a DPI or pixel size is zero. If the
                                        // check fails, ScreenSizeInch keeps its earlier value.
                                        if (XDPI > 0 && YDPI > 0 && HeightPixels > 0 && WidthPixels > 0)
                                        {
                                            float xInches = WidthPixels/XDPI;
                                            float yInches = HeightPixels/YDPI;

                                            ScreenSizeInch = Mathf.Sqrt(xInches*xInches + yInches*yInches);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
