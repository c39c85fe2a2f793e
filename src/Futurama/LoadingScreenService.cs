/*
 * Shows and hides a loading spinner through a small state machine: Idle, then Active, then
 * ShouldFinish, then Finishing, and back to Idle. Other code can hold the screen open with
 * blocking ids. StartLoading starts a show only from Idle and registers a UI transition, and
 * FinishLoading acts only from Active. Hiding waits at least until the fade-in has completed, then
 * unloads unused assets, fades out, unregisters the transition and runs the callback. If blocking
 * ids remain when the hide coroutine starts, the callback is queued, and ReleaseBlockingId
 * restarts the hide once the last id is released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class LoadingScreenService : MonoBehaviour, ILoadingScreenService
    {
        private enum State
        {
            None,
            Idle,
            Active,
            ShouldFinish,
            Finishing,
        }

        private const float FADE_IN_DURATION = .5f;
        private const float FADE_OUT_DURATION = .5f;

        public LoadingScreenView loadingSpinnerScreen;

        public LoadingScreenActivatedSignal onLoadingScreenActivated
        {
            private get;
            set;
        }

        public IUITransitionState uiTransitionState
        {
            private get;
            set;
        }

        private State _state;
        private Action _waitForReleaseCallback;
        /// <summary>
        /// The Time.time value at which the fade-in ends. Hiding never begins before this point.
        /// </summary>
        private float _earliestFinishingTimestamp;
        private List<string> _blockingIds;

        void Awake()
        {
            _blockingIds = new List<string>();
            _waitForReleaseCallback = delegate {};
            _state = State.Idle;
        }

        public void StartLoading()
        {
            StartLoading(delegate {});
        }

        public void StartLoading(Action callback)
        {
            // In any other state the show is skipped and the callback runs at once.
            if (_state == State.Idle) {
                _earliestFinishingTimestamp = Time.time + FADE_IN_DURATION;
                _state = State.Active;

                uiTransitionState.RegisterTransition();
                StartCoroutine(ShowLoadingScreen(callback));
            } else if (callback != null) {
                callback();
            }
        }

        private IEnumerator ShowLoadingScreen(Action callback)
        {
            loadingSpinnerScreen.Show();

            yield return new WaitForSeconds(FADE_IN_DURATION);

            // Dispatched only after the fade-in wait, so listeners see a fully shown screen.
            if (onLoadingScreenActivated != null) {
                onLoadingScreenActivated.Dispatch();
            }

            if (callback != null) {
                callback();
            }
        }

        public void RegisterBlockingId(string id)
        {
            // Duplicate ids are refused with a warning, so each id needs exactly one release.
            if (!_blockingIds.Contains(id)) {
                _blockingIds.Add(id);
            } else {
                Log.WarningFormat("LOADING: UNABLE TO REGISTER ID ({0}). IT IS ALREADY REGISTERED!", id);
            }
        }

        public void ReleaseBlockingId(string id)
        {
            if (_blockingIds.Contains(id)) {
                _blockingIds.Remove(id);

                // Restarts the hide only when a FinishLoading is pending. Releasing an id while
                // still Active just shrinks the list.
                if (_blockingIds.Count == 0 && _state == State.ShouldFinish) {
                    StartHideCoroutine(_waitForReleaseCallback, 0);
                }
            } else {
                Log.WarningFormat("LOADING: UNABLE TO RELEASE ID ({0}). IT WAS NOT REGISTERED!", id);
            }
        }

        public void FinishLoading()
        {
            FinishLoading(delegate {});
        }

        public void FinishLoading(Action callback, float delay = 0)
        {
            if (_state == State.Active) {
                _state = State.ShouldFinish;
                StartHideCoroutine(callback, delay);
            } else {
                callback();
            }
        }

        private void StartHideCoroutine(Action callback, float delay)
        {
            // For example, a fade-in started at t=10 sets the timestamp to 10.5. Finishing at
            // t=10.2 with delay 0 then waits 0.3 s, and any larger delay wins over the remainder.
            float waitTime = Mathf.Max(_earliestFinishingTimestamp - Time.time, delay);
            StartCoroutine(HideLoadingScreen(waitTime, callback));
        }

        private IEnumerator HideLoadingScreen(float delay, Action callback)
        {
            // Checked once, when the coroutine starts. Ids registered later, during Finishing, do
            // not stop the hide.
            if (_blockingIds.Count == 0) {
                _state = State.Finishing;
                yield return Resources.UnloadUnusedAssets();

                 yield return new WaitForSeconds(delay);

                loadingSpinnerScreen.Hide();

                yield return new WaitForSeconds(FADE_OUT_DURATION);

                uiTransitionState.UnregisterTransition();

                if (callback != null) {
                    callback();
                }

                // Clears the queued callbacks. When the hide was started from ReleaseBlockingId,
                // the callback just run already included them.
                _waitForReleaseCallback = delegate {};
                _state = State.Idle;
            } else {
                // State stays ShouldFinish, so the last ReleaseBlockingId triggers the hide with
                // every queued callback.
                _waitForReleaseCallback += callback;
            }
        }
    }
}
