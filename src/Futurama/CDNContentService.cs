/*
 * Drip-feeds a fixed list of CDN directories into CDNService so that at most two sync at once, and
 * stops itself once every queued directory has finished. Init stores the list and fills the
 * pending queue, then a delayed coroutine turns the service on. Each Update moves directories from
 * the pending queue to the active list and starts their sync. Every 20 seconds it asks CDNService
 * which active directories are done and drops them. SetPriorityToWorld can reorder the pending
 * queue at any time before a directory is started.
 */
using System.Collections.Generic;
using Futurama_Alsanor;
using UnityEngine;

namespace Alsanor.Futurama
{
    [RequireComponent(typeof(CDNService))]
    public class CDNContentService : MonoBehaviour, ICDNContentService
    {
        /// <summary>
        /// Cap on the active list; Update starts no new sync while this many directories are still
        /// in flight.
        /// </summary>
        private const int AMOUNT_DIRECTORIES_TO_SYNC_SIMULTANEOUSLY = 2;
        /// <summary>
        /// Seconds between completion checks of active directories; the countdown is reset to this
        /// after each check and when the delayed start fires.
        /// </summary>
        private const float UPDATE_SYNC_INTERVAL = 20f;

        /// <summary>
        /// The full list passed to Init; Init must run before directoriesCount,
        /// syncedDirectoriesCount or IsSynced read it.
        /// </summary>
        private string[] _cdnDirectories;
        private CDNService _cdnService;
        private bool _isEnabled;
        private float _currentWaitingTimeToSync;
        /// <summary>
        /// Not readonly because SetPriorityToWorld swaps in a reordered list.
        /// </summary>
        private List<string> _directoriesPending = new List<string>();
        private readonly List<string> _directoriesActive = new List<string>();

        public bool isEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

        public int directoriesCount
        {
            get { return _cdnDirectories.Length; }
        }

        /// <summary>
        /// Counts over every configured directory, not just the queued ones, asking CDNService each
        /// time, so the result is independent of the pending and active lists.
        /// </summary>
        public int syncedDirectoriesCount
        {
            get
            {
                int count = 0;
                foreach (string directory in _cdnDirectories)
                {
                    if (_cdnService.GetDirectoryIsSynced(directory))
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        void Awake()
        {
            _cdnService = GetComponent<CDNService>();
        }

        void Update()
        {
            if (!_isEnabled)
                return;

            // Starts as many pending directories as free slots allow in one frame, oldest first.
            // With three pending and none active, two start now and the third waits until a
            // completion check frees a slot.
            while (_directoriesPending.Count > 0 && _directoriesActive.Count < AMOUNT_DIRECTORIES_TO_SYNC_SIMULTANEOUSLY)
            {
                string dir = _directoriesPending[0];
                _directoriesPending.RemoveAt(0);
                
                Log.InfoFormat("CDN : START SYNC STATUS FOR {0}", dir);
                _cdnService.SyncDirectory(dir);
                _directoriesActive.Add(dir);

                // Right after a start the active list is non-empty, so this keeps the service
                // enabled; it only matters as a guard in the loop.
                CheckShouldContinue();
            }

            // status update
            _currentWaitingTimeToSync -= Time.deltaTime;
            // If the service was enabled through the property rather than the delayed start, the
            // countdown starts at zero and the first check runs on the first enabled frame.
            if (_currentWaitingTimeToSync < 0)
            {
                Log.InfoFormat("CDN : UPDATING SYNC STATUS (pending={0}, active={1})", _directoriesPending.Count,
                    _directoriesActive.Count);
                _currentWaitingTimeToSync = UPDATE_SYNC_INTERVAL;

                // Finished entries are collected first and removed afterwards, because removing
                // from _directoriesActive while iterating over it would throw.
                List<string> finishedActive = new List<string>();

                foreach (var activeDir in _directoriesActive)
                {
                    if (_cdnService.GetDirectoryIsSynced(activeDir))
                    {
                        finishedActive.Add(activeDir);
                    }
                }

                foreach (var dir in finishedActive)
                {
                    _directoriesActive.Remove(dir);
                }

                // Disables the service once both lists are empty; no further Update work runs
                // until isEnabled is set again.
                CheckShouldContinue();
            }
        }

        

        /// <summary>
        /// With enabled false the queue is still filled but nothing starts unless isEnabled is set
        /// from outside.
        /// </summary>
        public void Init(bool enabled, float initialDelay, string[] directoriesToSync)
        {
            _cdnDirectories = directoriesToSync;
            _directoriesPending = new List<string>(_cdnDirectories);

            if (enabled)
            {
                StartCoroutine(StartDelayed(initialDelay));
            }
        }

        /// <summary>
        /// Moves the requested world and everything queued after it to the front, keeping their
        /// order. With pending [world01, world02, world03, world04] and index 3, the result is
        /// [world03, world04, world01, world02].
        /// </summary>
        public void SetPriorityToWorld(int worldIndex)
        {
            if (worldIndex < 0)
            {
                Log.InfoFormat("CDN: WORLD INDEX {0} IS INVALID", worldIndex);
                return;
            }

            // Two-digit zero padding: 3 gives world03 and 12 gives world12. A directory already
            // started is no longer pending and is not found.
            string userWorld = $"world{worldIndex:00}";
            List<string> sortedDownloads = new List<string>(_directoriesPending);
            
            int indexOfUserWorldInDownloads = sortedDownloads.FindIndex(s => s == userWorld);
            if (indexOfUserWorldInDownloads < 0)
            {
                Log.InfoFormat("CDN: Couldn't get World {0} in pending downloads", userWorld);
                return;
            }

            List<string> worldsToBeToppedInQueue = sortedDownloads.GetRange(indexOfUserWorldInDownloads, sortedDownloads.Count - indexOfUserWorldInDownloads);
            sortedDownloads.RemoveRange(indexOfUserWorldInDownloads, sortedDownloads.Count - indexOfUserWorldInDownloads);

            sortedDownloads.InsertRange(0, worldsToBeToppedInQueue);

            _directoriesPending = sortedDownloads;
        }

        /// <summary>
        /// Waits the initial delay, then arms the status countdown and enables Update.
        /// </summary>
        IEnumerator<WaitForSeconds> StartDelayed(float startDelaySeconds)
        {
            yield return new WaitForSeconds(startDelaySeconds);
            _currentWaitingTimeToSync = UPDATE_SYNC_INTERVAL;
            _isEnabled = true;
        }

        public bool IsSynced()
        {
            // Returns true only if CDNService reports every configured directory as synced; it is
            // true for an empty list.
            foreach (var directory in _cdnDirectories)
            {
                if (!_cdnService.GetDirectoryIsSynced(directory))
                {
                    return false;
                }
            }

            return true;
        }

        public void CleanupDownloadedAssets(Dictionary<string, int> minBundleVersions)
        {
            _cdnService.CleanupDownloadedAssets(minBundleVersions);
        }

        private void CheckShouldContinue()
        {
            _isEnabled = _directoriesPending.Count > 0 || _directoriesActive.Count > 0;

            if (!_isEnabled)
            {
                Log.Info("CDN : ALL DIRECTORIES SYNCED -> STOPPING CDN CONTENT SERVICE");
            }
        }
    }
}
