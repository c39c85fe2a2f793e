/*
 * Unlocks platform achievements through Unity's Social API and keeps a persistent record of each
 * ID's state, so unlocks made while logged out or that failed can be reported later. Awake loads
 * the record from secure storage. OnEnable subscribes to the sibling SocialIdentityService's login
 * changes. Unlock first stores an ID as pending (false), then sets it to the report's outcome once
 * the report finishes. On each login change that leaves the user logged in, a coroutine replays
 * every pending ID, five seconds apart. A single lock guards the shared record because the report
 * callback may run outside Unity's main flow.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Alsanor.ThreadSafe;
using Alsanor.Utils;

namespace Alsanor.Futurama {
    public class AchievementsService : MonoBehaviour, IAchievementsService {

		private const string PERSISTENT_DATA_FILENAME = "achievementsPersistentData";
        private const float DELAY_BETWEEN_UNLOCKS     = 5.0f;

        private class Data {

			public Data() {
                unlockedAchievements = new Dictionary<string, bool>();
            }

            public Dictionary<string, bool> unlockedAchievements { get; set; }
			public int amountAdSpins { get; set; }
		}

        /// <summary>
        /// Returns -1 when the persistent record has not been created yet, so callers can tell "not
        /// loaded" apart from zero spins.
        /// </summary>
        public int amountAdSpins {

			get {
				return _persistentData == null ? -1 : _persistentData.data.amountAdSpins;
			}

			set {

				if( _persistentData != null ) {
					_persistentData.data.amountAdSpins += value;
				}
			}
		}

		private PersistentData<AchievementsService.Data> _persistentData;
		private SocialIdentityService _socialIdenityService;
		private readonly object _persistentDataLock = new object();

        #region Unity3d lifecycle

        private void Awake() {

			InitPersistentData();
		}


		private void InitPersistentData() {
			
			// Called before anything else touches the record, so that writing persistent data
			// works from callbacks off the main thread.
			ThreadSafe.Unity3D.Init();
			var filepath = System.IO.Path.Combine(StoragePaths.SecureStoragePath, PERSISTENT_DATA_FILENAME);

			lock(_persistentDataLock) {
				_persistentData = new PersistentData<AchievementsService.Data>(filepath);
				_persistentData.Load();
			}
			
		}

		private void OnEnable() {
			
			InitSocialIdService();

        }

		private void InitSocialIdService() {
			
			_socialIdenityService = GetComponent<SocialIdentityService>();

			if(_socialIdenityService != null)
				_socialIdenityService.loginStatusChanged += OnSocialIDLoginStatusChanged;
			
		}

        #endregion // unity3d lifecycle

        #region IAchievementsService implementation

		/// <summary>
		/// Only IDs that are missing or stored as false pass; an ID stored as true is skipped, so
		/// repeat calls for an already confirmed achievement do nothing.
		/// </summary>
		public void Unlock(string id) {
			
			bool canUnlock = !_persistentData.data.unlockedAchievements.ContainsKey(id) ||
                             !_persistentData.data.unlockedAchievements[id];

			if (canUnlock) {

				Log.InfoFormat("ACHIEVEMENTS SERVICE : ADDING ACHIEVEMENT {0}", id);

                // write now, and later the finish callback, to catch pending achievements
                // on next launch of the app.
				lock(_persistentDataLock) {
					_persistentData.data.unlockedAchievements[id] = false;
					_persistentData.Write();
				}

				// Overwrites the pending flag with the report result: true ends retries for this
				// ID, and false keeps it queued for the next login replay.
				Action<bool> onFinish = (bool success) => {

					Log.InfoFormat("ACHIEVEMENTS SERVICE : ACHIEVEMENT {0} UNLOCK {1}", 
					               id,
					               !success ? "FAILED" : "SUCCESS");
					
					lock(_persistentDataLock) {
						
						_persistentData.data.unlockedAchievements[id] = success;
						_persistentData.Write();
					}

				};

				// When nobody is logged in, nothing is reported, but the pending entry written
				// above remains for the login replay.
				IfLoggedIn(() => {
					Social.ReportProgress(id, 100.0f, onFinish);
				});

			}
			
		}

        private void IfLoggedIn(Action callback)
		{
			if(_socialIdenityService != null && _socialIdenityService.loginState == SocialIdentityService.LoginState.LoggedIn) {
                callback();
            }
        }

        /// <summary>
        /// The coroutine is started by method name, so renaming UnlockAllPreviousAchievements
        /// breaks this call without a compile error.
        /// </summary>
        private void OnSocialIDLoginStatusChanged(SocialIdentityService.LoginState loginState) {

            IfLoggedIn(() => {
                // Report all not reported achievements here.
                StartCoroutine("UnlockAllPreviousAchievements");
            });
		}

        private IEnumerator UnlockAllPreviousAchievements() {

			Log.InfoFormat("ACHIEVEMENTS SERVICE : UNLOCKING ALL PREVIOUS ACHIEVEMENTS");
			
			Dictionary<string, bool> achievements;

			// Iterates a copy, because Unlock and its callbacks write into the live dictionary
			// during the loop, and changing a dictionary while enumerating it throws.
			lock (_persistentDataLock) {
                achievements =
                    new Dictionary<string, bool>(_persistentData.data.unlockedAchievements);
            }

            foreach (var achievement in achievements) {

                // we shouldn't unlock an already unlocked achievement
                if (!achievement.Value) {
					Unlock(achievement.Key);
                    // Waits only after an ID was actually reported; already confirmed entries are
                    // passed over without delay.
                    yield return new WaitForSeconds(DELAY_BETWEEN_UNLOCKS);
                }
            }
        }

        private void OnDisable() {
			
			// The second check uses Unity's object conversion, which is false for a component that
			// has been destroyed but whose reference is still non-null.
			if(_socialIdenityService != null && _socialIdenityService)
				_socialIdenityService.loginStatusChanged -= OnSocialIDLoginStatusChanged;
		}

        #endregion // Iachievements service implemenation
    }

} // Alsanor.Futurama
