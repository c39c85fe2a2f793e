/*
 * Turns the device Back key (read as Escape) into a signal dispatch, then ignores the key for one
 * second so that a held or repeated press fires only once. The lock counter counts down by frame
 * time and starts negative, meaning not locked.
 */
using UnityEngine;
using strange.extensions.signal.impl;





namespace Alsanor.Futurama {
    public class AndroidServices : MonoBehaviour, IAndroidServices {

		private const float BACK_BUTTON_LOCK_TIME = 1f;

		private float _currentLockTime = -1f;

        #region IAndroidServices implementation
		public Signal onBackButtonPressed {
			get;
			set;
		}
        #endregion // iandroid services implementation

        #region unity3d lifecycle

        private void Update() {

            bool isPopupVisible = false;

			// While locked, the frame only counts down; a press during this window is dropped, not
			// queued.
			if(_currentLockTime > 0f) {
				_currentLockTime -= Time.deltaTime;
				return;
			}

			if (Input.GetKeyDown(KeyCode.Escape)) {
				if (onBackButtonPressed != null && isPopupVisible == false) {
					onBackButtonPressed.Dispatch();
					_currentLockTime = BACK_BUTTON_LOCK_TIME;
				}
			}
		}
		#endregion // unity3d lifecycle
	} // AndroidServices

} // Alsanor.Futurama
