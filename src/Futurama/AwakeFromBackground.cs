/*
 * Runs when the app comes back from the background. It sets up screen orientation, turns off
 * automatic UI transitions, pauses the game, starts several sync and refresh steps, then waits for
 * both a user sync and a config sync. The two callbacks share two local flags. Whichever finishes
 * first only sets its own flag. The second sees the other's flag, turns transitions back on and
 * resumes, so the game resumes once both have called back, in either order.
 */
using Alsanor.Coroutines;
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class AwakeFromBackground : Command
    {
        [Inject]
        public IUIFlow uiFlow { get; set; }

        [Inject]
        public SyncUserSignal syncUser { get; set; }

        [Inject]
        public SyncConfigSignal syncConfig { get; set; }

        [Inject]
        public PauseGameSignal pauseGame { get; set; }

        [Inject]
        public ResumeGameSignal resumeGame { get; set; }

        [Inject]
        public ICommandBucketService commandBucketService { get; set; }

        [Inject]
        public ITwitcherFeedDataService twitcherFeedDataService { get; set; }
        
        [Inject]
        public UpdateFakeFriendsProgressSignal updateFakeFriendsProgress { get; set; }

        [Inject]
        public ScheduleDailyTwitchSignal scheduleDailyTwitch { get; set; }

        [Inject]
        public HandleDeepLinkSignal handleDeepLinkSignal { get; set; }

        public override void Execute()
        {
            ScreenOrientationService.SetupScreenOrientation();

            uiFlow.autoTransitionsEnabled = false;

            pauseGame.Dispatch();

            commandBucketService.Sync();
            updateFakeFriendsProgress.Dispatch(false);
            twitcherFeedDataService.SaveAndSync();
            scheduleDailyTwitch.Dispatch();
            handleDeepLinkSignal.Dispatch();

            var syncUserSuccess = false;
            var syncConfigSuccess = false;

            // Copies strong references for usage in the delegates below
            ResumeGameSignal resumeGame_ = resumeGame;
            IUIFlow uiFlow_ = uiFlow;

            // The argument 2 goes to both sync signals, and its meaning lies in their handlers. If
            // either callback never runs, the game stays paused with transitions off.
            syncUser.Dispatch(2, () =>
            {
                if (syncConfigSuccess)
                {
                    uiFlow_.autoTransitionsEnabled = true;
                    resumeGame_.Dispatch();
                }
                else
                {
                    syncUserSuccess = true;
                }
            });

            syncConfig.Dispatch(2, () =>
            {
                if (syncUserSuccess)
                {
                    uiFlow_.autoTransitionsEnabled = true;
                    resumeGame_.Dispatch();
                }
                else
                {
                    syncConfigSuccess = true;
                }
            });
        }
    }
}
