/*
 * Reads friends' userData entries from the SBS key-value store for a list of Facebook ids. Awake
 * fetches the core service and Start assigns the store, so an authenticated GetScores call relies
 * on Start having run. When not authenticated, the callback receives null at once; a failed read
 * only logs and never calls the callback.
 */
using System.Collections.Generic;
using Alsanor.Services.KeyValueStore;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.Server.Api;
using Promises;

namespace Alsanor.Futurama {
    public class FriendScoresService : MonoBehaviour{
        SbsCoreService _sbsCoreService;
        SbsKeyValueStore _keyValueStore;
        
        void Awake() {
            _sbsCoreService = GetComponent<SbsCoreService>();
        }

        void Start() {
            Initialize();
        }
        
        protected virtual void Initialize() {
            _keyValueStore = Alsanor.Services.SBS.KeyValueStore;
        }
        
        public void GetScores(List<string> facebookIds, System.Action<List<SbsKeyValueStoreFbData>> callback) {
            if(SbsAuthenticated()) {
                _keyValueStore.ReadFromBucketWithFacebookIdsAsync("userData", facebookIds)
                    .QueueOnMainThread(result => {
                        callback(result);
                    }, error => {
                        Log.Info("FRIENDS SCORE SERVICE : REQUEST FAILED WITH EXCEPTION " + error.Message);
                    });
            } else {
                callback(null);
            }
        }

        bool SbsAuthenticated() {
            return _sbsCoreService != null && _sbsCoreService.state == AuthState.Authenticated;
        }
    }
}
