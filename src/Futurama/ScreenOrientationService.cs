using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Screen oriention service.
    /// Dispatch an event some time THE orientation changed.
    /// </summary>
    public class ScreenOrientationService : MonoBehaviour, IScreenOrientationService
    {
        private const float DELAY_BETWEEN_ORIENTATION_CHANGED = 0.5f;        // in second(s)

        public event System.Action<ScreenOrientation> prepareOrientationChange = orientation => {};
        public event System.Action<ScreenOrientation> orientationHasChanged = orientation => {};

        public ScreenOrientation currentOrientation
        {
            get
            {
                return this._currentOrientation;
            }
        }

        ScreenOrientation _currentOrientation;

        float _currentDelay = DELAY_BETWEEN_ORIENTATION_CHANGED;      // start counting delay by default

        void Start()
        {
            this._currentOrientation = Screen.orientation;
        }

        void Update()
        {
            if (this._currentDelay < DELAY_BETWEEN_ORIENTATION_CHANGED)
            {
                this._currentDelay += Time.deltaTime;
                return;
            }

            var orientation = Screen.orientation;
            if (orientation != this._currentOrientation)
            {
                this._currentOrientation = orientation;

                Log.Info("DEVICE ORIENTATION : SCREEN ORIENTATION CHANGED TO " + this._currentOrientation);

                this.prepareOrientationChange.Invoke(this._currentOrientation);
                this.orientationHasChanged.Invoke(this._currentOrientation);

                this._currentDelay = 0f;        // reset delay
            }
        }

        /// <summary>
        /// Setups the screen orientation.
        /// </summary>
        public static void SetupScreenOrientation()
        {
            bool isAutoRotationEnable = true;

#if UNITY_ANDROID
            isAutoRotationEnable = AndroidRotationLockUtil.AllowAutorotation();
#endif

            Screen.orientation = !isAutoRotationEnable ? ScreenOrientation.Portrait : ScreenOrientation.AutoRotation;     // lock orientation
            Screen.autorotateToLandscapeLeft   = isAutoRotationEnable;
            Screen.autorotateToLandscapeRight  = isAutoRotationEnable;
            Screen.autorotateToPortrait        = isAutoRotationEnable;
            Screen.autorotateToPortraitUpsideDown = isAutoRotationEnable;

            Log.Info("DEVICE ORIENTATION ENABLED = " + isAutoRotationEnable);
            Log.Info("SCREEN ORIENTATION NEW: " + Screen.orientation);
        }
    }
}
