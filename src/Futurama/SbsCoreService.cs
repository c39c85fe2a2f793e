/*
 * Keeps the SBS session authenticated by polling in Update. While not authenticated, it starts an
 * attempt at most every ten seconds. The async result, handled on the main thread, sets state and
 * passes the user and device ids to error analytics and tracking. Reset clears the request cache
 * and re-authenticates at once.
 */
using UnityEngine;
using Alsanor.Services;
using Alsanor.Utils;
using Alsanor.Wiring;
using Alsanor.CoreServices.Unity3D;
using Alsanor.Services.Authentication;
using Promises;
using Alsanor.Services.ErrorAnalytics;

namespace Alsanor.Futurama
{
    public class SbsCoreService : MonoBehaviour, ISbsCoreService
    {

        private const float AUTHENTICAT_RETRY_INTERVALL = 10.0f;
        private const float SYNC_USER_TIMEOUT = 30.0f;

        /// <summary>
        /// Starts at float.MaxValue so Update never attempts authentication before Start has run.
        /// </summary>
        private float _nextAuthenticate = float.MaxValue;

        public AuthState state{ get; private set; }

        public SyncUserSignal syncUser{ private get; set; }

        private void Awake ()
        {
            state = AuthState.NotAuthenticated;
        }

        private void Start ()
        {

            if (LoadingHandler.safeMode) {
                RequestCache.Clear ();
            }

            // Setting this one second in the past makes the first Update after Start attempt
            // immediately.
            _nextAuthenticate = Time.time - 1.0f;
        }

        private void Update ()
        {
            float currentTime = Time.time;

            if (state != AuthState.Authenticated) {
                if (currentTime > _nextAuthenticate) {

                    // While an attempt is pending, no new one starts, but the timer still
                    // advances, so the next try comes ten seconds later.
                    if (state != AuthState.Authenticating) {
                        Authenticate ();
                    }
                    _nextAuthenticate = currentTime + AUTHENTICAT_RETRY_INTERVALL;
                }
            }
        }

        private void Authenticate ()
        {
            Log.Info ("SBS : AUTHENTICATING ... [APP ID = " + ServiceConstant.sbsGameId + "]");

            if (state == AuthState.Authenticated || state == AuthState.Authenticating) {
                return;
            }

            state = AuthState.Authenticating;

            // The 30-second float constant is cast to an int timeout. Both the result callback and
            // the error callback set state, so a failed attempt lets Update retry at the next
            // interval.
            SBS.Authentication.AuthenticateAsync ((int)SYNC_USER_TIMEOUT).QueueOnMainThread (
                (obj) => {
                UserContext user = SBS.Authentication.GetUserContext ();
                bool success = obj;
                state = success ? AuthState.Authenticated : AuthState.NotAuthenticated;

                if (success) {
                    ErrorAnalytics.UpdateSbsInfo (user.device_id, user.user_id);
                    Tracking.Tracking.sbsUserId = user.user_id;

                    Log.Info ("SBS : AUTHENTICATION SUCCESSFUL [USER_ID = " + user.user_id + ", DEVICE_ID = " + user.device_id + "]");

                    if (LoadingHandler.safeMode) {
                        Log.Warning ("SBS : SAFE MODE -> LOGGING USER ID", string.Empty);
                    }

                } else {
                    Log.Info ("SBS : AUTHENTICATION FAILED");
                }
            }, (error) => {
                state = AuthState.NotAuthenticated;
                Log.Info ("SBS : AUTHENTICATION ERROR " + error.Message);
            });
        }

        /// <summary>
        /// Setting NotAuthenticated first keeps Authenticate's guard from returning early, so a
        /// fresh login always starts.
        /// </summary>
        public void Reset ()
        {
            RequestCache.Clear ();
            state = AuthState.NotAuthenticated;
            Authenticate ();
        }
    }
}
