/*
 * A Unity bootstrap behaviour that prepares the app before the main scene exists. Awake records
 * the instance statically and then initializes storage paths, threading helpers, tracking, SBS
 * with error analytics, Helpshift and Fyber logging, in that order. Start checks for a
 * safe-startup marker file and, two seconds later, loads the "Main" scene additively in a
 * coroutine. CleanUp asks the LoadingScreenService on the object tagged "Services" to start
 * loading, passing a callback that clears the static instance and destroys this object.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using FyberPlugin;
using Megadoor;
using Promises;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Foundation.Logging;
using Alsanor.Services;
using Alsanor.Services.ErrorAnalytics;
using Alsanor.ThreadSafe;
using Alsanor.Tracking;
using Alsanor.Tracking.Calls;
using Alsanor.Utils;
using Application = UnityEngine.Application;
using Object = UnityEngine.Object;
using SystemInfo = UnityEngine.SystemInfo;
using Timer = Alsanor.Utils.Timer;

namespace Alsanor.Futurama
{
  public class LoadingHandler : MonoBehaviour
  {
    private AsyncOperation _loadLevelAsyncOp;

    public static bool safeMode { get; set; }
    public static LoadingHandler CurrentInstance { get; private set; }

    private void Awake()
    {
      Timer.Start();

      // Set here and cleared in CleanUpDelayed, so other code can reach the handler only while it
      // is alive.
      CurrentInstance = this;

      ScreenOrientationService.SetupScreenOrientation();

      //! [wtime]
      StoragePaths.Init();

      Unity3D.Init();

      Unity3D.AttachMainThreadComputationQueue();
      Timer.logHandler = log => {};

      // InitUser can later set the rate to 30 through the context view when low power mode is on.
      Application.targetFrameRate = 60;
      MainThreadDispatcher.Init();

      Timer.Mark("SETUP TRACKING");
      SetupTracking();
      Timer.MarkEnd();

      Timer.Mark("SETUP SBS");
      SetupSbs();
      Timer.MarkEnd();

      SetupHelpshift();

      SetupFyber();

      Screen.sleepTimeout = SleepTimeout.NeverSleep;
      //! [Screen sleep]

      //! [wtime]
    }

    private void SetupTracking()
    {
      // Subscribed before Init so that anything the SDK logs through this event during Init is
      // forwarded too.
      Dradeto.Alsanor.SDK.Logging.Log.OnLog += TrackingLogReceiver.Log;
      Tracking.Tracking.Init("tracking.example/w", false);
      Tracking.Tracking.onSessionStart = data => false;
      Tracking.Tracking.AddParameterProvider(new BuildEnvironmentService.TrackingParameterProvider());
      DeviceInformation.Track();
    }

    private void SetupSbs()
    {
      //! [SBS]
      SBS.Init(ServiceConstant.sbsGameId, true, "1.8.2");
      ErrorAnalytics.Init(ServiceConstant.sbsGameId, 70, false);
      // Breadcrumbs are routed only after ErrorAnalytics.Init has run.
      Log.addBreadcrumb += ErrorAnalytics.AddBreadcrumb;
    }

    private void SetupHelpshift()
    {
      var sdk = Helpshift.HelpshiftSdk.getInstance();
      // getInstance can return null, and in that case install is skipped.
      if (sdk != null)
      {
        sdk.install();
      }
    }

    private void SetupFyber()
    {
      FyberLogger.EnableLogging(false);
    }

    private void Start()
    {
      InitSafeStartUp();

      // Invoke and StartCoroutine look methods up by name string, so renaming StartDelayed or
      // LoadMainScene stops them being called, with no compile error.
      Invoke("StartDelayed", 2f);
    }

    private void StartDelayed()
    {
      StartCoroutine("LoadMainScene");
    }

    /// <summary>
    /// If a marker file is left from an earlier launch, safeMode is switched on. When the file is
    /// absent it is created, so the next launch will find it unless it is removed in between.
    /// </summary>
    private void InitSafeStartUp()
    {
      var path = Path.Combine(StoragePaths.SecureStoragePath, "safe_startup");
      if (File.Exists(path))
      {
        safeMode = true;
        Log.Warning("Safe startup file detected", "Starting in safe mode");
      }
      else
      {
        File.Create(path);
        Log.Info("INIT : CREATED SAFE STARTUP FILE");
      }
    }

    private IEnumerator LoadMainScene()
    {
      Timer.Mark("LOADING MAIN SCENE");
      DateTime startTime = Alsanor.ThreadSafe.Time.UtcNow();

      Log.Info("INIT : LOADING MAIN ...");
      Log.Info(
        "INIT : OS = " + SystemInfo.operatingSystem + ", ENV =  " + BuildEnvironmentService.type + ", BUNDLE VERSION = 1.8.2");

      // Additive mode keeps this loader scene alive alongside Main, and yielding the operation
      // resumes the coroutine once loading completes.
      _loadLevelAsyncOp = SceneManager.LoadSceneAsync("Main", LoadSceneMode.Additive);
      yield return _loadLevelAsyncOp;

      Log.Info("INIT : LOADING MAIN DONE [" + (Alsanor.ThreadSafe.Time.UtcNow() - startTime).TotalSeconds + " s]");
      Timer.Mark("LOADING MAIN :: DONE");
    }

    /// <summary>
    /// Shows the loading screen and destroys this handler once it is shown.
    /// </summary>
    public void CleanUp()
    {
      // If no object has the "Services" tag, nothing happens and this handler stays alive.
      GameObject s = GameObject.FindGameObjectWithTag("Services");
      if (s != null)
      {
        s.GetComponent<LoadingScreenService>().StartLoading(CleanUpDelayed);
      }
    }

    //! [Clean up on exit]
    private void CleanUpDelayed()
    {
      // The static reference is cleared first so it never points at a destroyed object.
      CurrentInstance = null;
      Destroy(gameObject);
    }
    //! [Clean up on exit]
  }
}
