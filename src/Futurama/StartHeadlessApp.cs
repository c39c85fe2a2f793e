/*
 * Last init command of the headless app context. It marks the ticker's start time with the current
 * epoch time and dispatches a config refresh. It then starts the video ad service from the
 * settings and requests an ad. Finally it mediates the context view and sends the "!Init" managed
 * view event.
 */
using strange.extensions.command.impl;
using Alsanor.Futurama.View;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class StartHeadlessApp : Command
    {
        [Inject]
        public ITimeTicker timeTicker { get; set; }

        [Inject]
        public IContextView view { get; set; }

        [Inject]
        public RefreshFromConfigSignal refreshFromConfig { get; set; }

        [Inject]
        public MediateViewSignal mediateView { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public IVideoAdsService videoAdsService { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        public StartHeadlessApp() {}

        public override void Execute()
        {
            Log.Info("STARTING APP ...");

            // Set first, so the start time comes before every step that follows.
            timeTicker.startTime = ThreadSafe.Time.EpochTime();

            // Dispatched before the ad service starts, so the settings it reads come from the
            // refreshed config.
            refreshFromConfig.Dispatch();
            // The ad service starts on the settings just read, and asks for a first offer.
            videoAdsService.Init(settings.videoAdsDeviceBlacklist);
            videoAdsService.Refresh();
            // Mediates the root context view itself, after the services and config are ready.
            mediateView.Dispatch(view);
            // String event for managed views; it is sent last, after the root view is mediated.
            managedViewEvent.Dispatch("!Init");

            Log.Info("STARTING APP DONE.");
        }
    }
}
