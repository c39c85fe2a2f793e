using System.IO;
using hollywoood;
using Alsanor.Futurama;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class AppView : ContextView, IAppView
	{
        public TwitcherNotificationView twitcherNotificationView;

        protected override void Awake()
        {
            base.Awake();
        }

        /// Initializes the view basic elements.
        /// Elements needed before sequences are started. Loading screen is initialized already outside of normal sequencing.
        public override void Init()
        {
            // Init all needed elements.
            base.Init ();
            // The sync init binds the services that the views mediated here are injected with.
            ((AppContext)context).StartSync();
            // Inject some base gameobject types for later usage.
            Mediate(twitcherNotificationView);
        }

        public override IFuturamaContext GetContext()
        {
            // Builds a new AppContext on every call.
            return new AppContext(this);
        }
        
        public void OnAppStarted()
        {
            // The marker file must still exist at this point; removing it marks the startup as
            // completed.
            RemoveSafeStartupFile();
            // Log.Assert's result gates the cleanup, so a missing LoadingHandler is only logged.
            if (Log.Assert(LoadingHandler.CurrentInstance != null, "No active instance of LoadingHandler set"))
            {
                LoadingHandler.CurrentInstance.CleanUp();
            }
        }

        public override void ContextStarted()
        {
            ((AppContext)context).injectionBinder.GetInstance<AppContext.FinishInitContextSignal>().Dispatch();
        }

        public void AddGame(string resourceName)
        {
            Instantiate(UnityEngine.Resources.Load<UnityEngine.GameObject>(resourceName)).transform.SetParent(transform, false);
        }

        public IUIRootView[] GetUIRootViews()
        {
            return GetComponentsInChildren<UGUIRootView>();
        }


        void RemoveSafeStartupFile()
        {
            var path = System.IO.Path.Combine(StoragePaths.SecureStoragePath, "safe_startup");
            if (System.IO.File.Exists(path))
            {
                // A failed delete is logged and not thrown, so startup continues either way.
                try 
                {
                    System.IO.File.Delete(path);
                    Log.Info("INIT : REMOVED SAFE STARTUP FILE");
                }
                catch
                {
                    Log.Error("INIT : FAILED TO REMOVE STARTUP FILE");
                }
            }
            else
            {
                // A missing marker is logged as an error but does not stop startup.
                Log.Error("Safe startup file did not exist at the end of startup");
            }
        }

    }
}
