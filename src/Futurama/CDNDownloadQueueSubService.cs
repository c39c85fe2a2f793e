/*
 * Runs a prioritized download queue driven by Unity's per-frame Update. Callers add Download
 * requests with Enqueue. Each frame, Update refreshes the cached reachability every 5 seconds.
 * Once the check delay runs out, it takes the highest-priority request, fetches it through the
 * ByteLoader coroutine wrapped in a promise, and hands the bytes to the request's success
 * callback. amountOfActiveDownloads is shared, under _downloadQueueLock, by the start path, the
 * promise handlers and RequeueToDownloadQueue, and it limits work to one download at a time.
 * Finished WWW objects are parked in a dispose queue and released on later frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Promises;
using UnityEngine;

namespace Alsanor.Futurama {
  public class CDNDownloadQueueSubService : MonoBehaviour {
    private const int MAX_NUMBER_SIMULTANEOUS_DOWNLOADS = 1;

    private const float UPDATE_NETWORK_STATE_INTERVAL = 5.0f;

    /// <summary>
    /// Retry back-off: RequeueToDownloadQueue sets the check delay to this, so a failed retryable
    /// download waits about 35 seconds before the queue is checked again.
    /// </summary>
    private const float CHECK_DOWNLOAD_QUEUE_DELAY_ON_DOWLOAD_ERROR_SECONDS = 35.0f;

    private const float CHECK_DOWNLOAD_QUEUE_DELAY_NOT_ON_WIFI = 10.0f;

    private const float CHECK_DOWNLOAD_QUEUE_DELAY = 2.0f;

    private readonly List<Download> _downloadQueue = new List<Download>();

    private readonly object _downloadQueueLock = new object ();

    private readonly List<WWW> _disposeQueue = new List<WWW>();

    private readonly object _disposeQueueLock = new object ();
    
    /// <summary>
    /// Seconds left before UpdateDownloadQueue checks the queue again; zero or below means the
    /// check happens on this frame.
    /// </summary>
    private float _currentDownloadDelay;

    private float _currentUpdateNetworkStatusDelay ;

    /// <summary>
    /// Last value read from Application.internetReachability, refreshed at most every 5 seconds;
    /// WIFIAvailable reads this cached value.
    /// </summary>
    private NetworkReachability _networkReachability;

    public bool active { get; set; }

    public bool downloadOnWIFIOnly { get; set; }

    /// <summary>
    /// Counted up in DequeueFromDownloadQueue and brought back down by the promise handlers or
    /// RequeueToDownloadQueue; compared with MAX_NUMBER_SIMULTANEOUS_DOWNLOADS before another
    /// download starts.
    /// </summary>
    public int amountOfActiveDownloads { get; private set; }

    private void Update() {
      var deltaTime = Time.deltaTime ;
      
      // Network status is refreshed first, so on the very first frame the queue check already sees
      // a read reachability value rather than the field's default.
      UpdateNetworkStatus (deltaTime);
      UpdateDownloadQueue (deltaTime);
      UpdatedDisposeQueue ();
    }
    
    private void UpdateNetworkStatus(float deltaTime) {
      if (_currentUpdateNetworkStatusDelay > 0)
      {
        _currentUpdateNetworkStatusDelay -= deltaTime ;
        return ;
      }

      _networkReachability = Application.internetReachability ;
      _currentUpdateNetworkStatusDelay = UPDATE_NETWORK_STATE_INTERVAL ;
    }

    private void UpdateDownloadQueue(float deltaTime) {
      if (_currentDownloadDelay > 0)
      {
        _currentDownloadDelay -= deltaTime ;
        return ;
      }
      
      if (ShouldStartNewDownload ()) {
        var newDownload = DequeueFromDownloadQueue () ;

        Log.InfoFormat ("CDN : STARTING DOWNLOAD FOR {0}", newDownload.assetKey);
        // Records whether the success handler already gave back the active slot, so Rescue knows
        // whether it still has to.
        var released = false ;

        // ByteLoader runs as a coroutine and its last yielded byte array reaches the Then handler;
        // any exception it throws, or that onDownloadSuccess throws, goes to Rescue.
        Promise.WithCoroutine(() => ByteLoader(newDownload.url, newDownload.timeout))
          .Then (bytes => {
            Log.InfoFormat ("CDN : SUCCESFULLY DOWNLOADED {0}", newDownload.assetKey);
            
            lock (_downloadQueueLock) {
              amountOfActiveDownloads -= 1 ;
              released = true ;
            }
            
            // This delegate should verify integrity
            return (newDownload.onDownloadSuccess == null || newDownload.onDownloadSuccess (bytes)) ;
          })
          // This handles verification errors or successful verification and propagates errors
          .Rescue (exception => {
            Log.InfoFormat ("CDN : FAILED TO DOWNLOAD {0} WITH EXCEPTION {1}", newDownload.assetKey, exception);
            // Traced case by case, the counter ends where it started. A failed fetch with retry
            // leaves the decrement to RequeueToDownloadQueue. A failed fetch without retry
            // decrements here. A success callback that throws after release re-increments only
            // when retrying, because RequeueToDownloadQueue then decrements again.
            lock (_downloadQueueLock) {
              if (released && newDownload.shouldRetry) {
                amountOfActiveDownloads += 1 ;
              }
              else if (!released && !newDownload.shouldRetry) {
                amountOfActiveDownloads -= 1 ;
              }
            }
            if (newDownload.shouldRetry) {
              RequeueToDownloadQueue (newDownload);
            }
            else if (newDownload.onDownloadFailed != null) {
              newDownload.onDownloadFailed (exception);
            }
            // Rescue resolves with false, the same result as a success callback returning false;
            // only a non-retried failure reaches onDownloadFailed.
            return false ;
          }) ;
      }

      // Next check comes after 2 seconds, or after 10 seconds when Wi-Fi only is on and no Wi-Fi
      // is reported; Max keeps a longer delay already set from being shortened.
      var delay = !downloadOnWIFIOnly || WIFIAvailable() ? CHECK_DOWNLOAD_QUEUE_DELAY : CHECK_DOWNLOAD_QUEUE_DELAY_NOT_ON_WIFI;
      _currentDownloadDelay = Mathf.Max (_currentDownloadDelay, delay);
    }

    /// <summary>
    /// Disposes at most one finished WWW per frame, the first whose isDone is true; unfinished ones
    /// stay queued until a later frame.
    /// </summary>
    private void UpdatedDisposeQueue() {
      lock (_disposeQueueLock) {
        if (_disposeQueue.Count > 0) {
          WWW itemToRemove = null;
          foreach (var item in _disposeQueue) {
            if (item.isDone) {
              item.Dispose();
              itemToRemove = item;
              break;
            }
          }

          if (itemToRemove != null) {
            _disposeQueue.Remove(itemToRemove);
          }
        }
      }
    }

    private bool ShouldStartNewDownload() {
      // A download starts only when the service is active, something is queued, no slot is in use
      // (the cap is 1) and, in Wi-Fi only mode, the cached reachability is local-area network.
      return active && _downloadQueue.Count > 0 && amountOfActiveDownloads < MAX_NUMBER_SIMULTANEOUS_DOWNLOADS && (!downloadOnWIFIOnly || WIFIAvailable ());
    }
    
    private bool WIFIAvailable() {
      return _networkReachability == NetworkReachability.ReachableViaLocalAreaNetwork ;
    }

    /// <summary>
    /// On resume the delay timer is cleared, so the queue is checked on the next frame instead of
    /// waiting out the remaining delay.
    /// </summary>
    private void OnApplicationPause(bool paused) {
      if (!paused) {
        ResetDelayTimer ();
      }
    }
    

    /// <summary>
    /// Replaces any pending request with the same assetKey, so the newest request wins and moves to
    /// the end of the list; a download already taken off the queue is not affected.
    /// </summary>
    public void Enqueue(Download download) {
      lock (_downloadQueueLock) {
        Download similar = null ;

        foreach (var pending in _downloadQueue) {
          if (pending.assetKey == download.assetKey) {
            similar = pending ;
            break ;
          }
        }

        if (similar != null) {
          _downloadQueue.Remove (similar);
        }

        _downloadQueue.Add (download);
      }
    }

    public enum Status {
      None,
      Inactive,
      Downloading,
      Waiting,
      Idle
    } ;
    
    /// <summary>
    /// None is returned when something is queued, no download is active and no delay remains, which
    /// is the state just before the next queue check.
    /// </summary>
    public Status GetStatus() {
      var status = Status.None;
      if (!active) {
        status = Status.Inactive;
      }
      else if (_downloadQueue.Count > 0) {
        if (amountOfActiveDownloads > 0) {
          status = Status.Downloading;
        }
        else if (_currentDownloadDelay > 0) {
          status = Status.Waiting;
        }
      }
      else {
        status = Status.Idle;
      }

      return status;
    }
    
    public class Download {
      public string url { get; set; }
      public string assetKey { get; set; }
      public bool shouldRetry { get; set; }
      public int timeout { get; set; }

      // Download queue priority. Higher value means higher priority.
      public int priority { get; set; }

      public Func<byte[], bool> onDownloadSuccess { get; set; }

      public Action<Exception> onDownloadFailed { get; set; }
    }

    ////////////////////////////////////// WWW ////////////////////////////////////

    private IEnumerator ByteLoader(string url, int timeoutSeconds) {
      // progressTime resets whenever progress rises, so the timeout counts seconds without
      // progress rather than total time: with timeoutSeconds 40, a transfer stalled at 0.3 for
      // just over 40 seconds ends the loop.
      var progressBefore = 0f;
      var progressTime = Time.time;
      var www = new WWW (url);

      while (!www.isDone) {
        var progress = www.progress;

        if (progress > progressBefore) {
          progressTime = Time.time;
          progressBefore = progress;
        }
        else if (Time.time - progressTime > timeoutSeconds) {
          break;
        }

        yield return null;
      }

      // Every WWW, successful or not, goes to the dispose queue here and is disposed by Update
      // once isDone; a count above 10 only logs a warning.
      lock (_disposeQueueLock) {
        _disposeQueue.Add (www);
        Log.InfoFormat ("CDN : WWW DISPOSE QUEUE COUNT = {0}", _disposeQueue.Count);

        if (_disposeQueue.Count > 10) {
          Log.Warning ("CDN : WWW DISPOSE QUEUE COUNT EXCEEDS WARNING LIMIT");
        }
      }

      // Leaving the loop with isDone false and no error can only mean the stall timeout fired,
      // which the last branch reports.
      if (www.isDone && www.error == null) {
        yield return www.bytes;
      }
      else if (www.error != null) {
        throw new WWWLoadException (www.error, url);
      }
      else {
        throw new WWWTimeoutException ("CDN : TIMEOUT WHILE TRYING TO DOWNLOAD", url);
      }
    }

    /// <summary>
    /// Both exception types log their message when they are constructed.
    /// </summary>
    public class WWWLoadException : Exception {
      public string url { get; set; }

      public WWWLoadException(string message, string url_)
        : base(message) {
        Log.Warning (message);
        url = url_;
      }
    }

    public class WWWTimeoutException : Exception {
      public string url { get; set; }

      public WWWTimeoutException(string message, string url_)
        : base(message) {
        Log.Warning (message);
        url = url_;
      }
    }
    
    /// <summary>
    /// Picks the highest priority, and with strict &gt; a tie goes to the earliest queued request.
    /// Callers must make sure the queue is non-empty first, as ShouldStartNewDownload does. The
    /// slot is claimed under the same lock as the removal.
    /// </summary>
    private Download DequeueFromDownloadQueue() {
      Download top = null ;

      lock (_downloadQueueLock) {
        foreach (var check in _downloadQueue) {
          if (top == null || check.priority > top.priority) {
            top = check ;
          }
        }

        _downloadQueue.Remove (top);
        amountOfActiveDownloads += 1 ;
      }
      
      return top ;
    }
    
    /// <summary>
    /// Gives back the slot taken in DequeueFromDownloadQueue, puts the request at the end of the
    /// list, and forces the 35-second wait before the next queue check.
    /// </summary>
    private Download RequeueToDownloadQueue(Download download) {
      lock (_downloadQueueLock) {
        amountOfActiveDownloads -= 1;
        _downloadQueue.Add (download);
        _currentDownloadDelay = CHECK_DOWNLOAD_QUEUE_DELAY_ON_DOWLOAD_ERROR_SECONDS;
      }
      
      return download ;
    }
    
    public void ResetDelayTimer() {
      // A negative delay makes the next Update check the queue at once.
      _currentDownloadDelay = -1f ;
    }
  }
}
