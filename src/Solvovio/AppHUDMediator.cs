/*
 * Keeps the app HUD's currency, lives count and refill timer in step with the user data. It
 * refreshes when shown, on UpdateAppUISignal, and at most about every 0.2 s of slow-update ticks
 * while the view is Active or Background. The add-lives and add-currency buttons are gated by
 * input acceptance. They store a return callback in the shared uiState and then dispatch a screen
 * event prefixed with the screen id. TearDown removes the signal listeners and replaces the view
 * callbacks with no-ops.
 */
using System;
using UnityEngine;
using Alsanor.Signals;

namespace Alsanor.Solvovio
{
    public class AppHUDMediator : ManagedMediator<IAppHUDView>
    {
        /// <summary>
        /// Seconds of accumulated deltaTime that must pass before OnUpdate refreshes again.
        /// </summary>
        const float UPDATE_INTERVAL = 0.2f;
        
        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IEvents events { get; set; }
        
        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        [Inject]
        public SlowUpdateSignal slowUpdate { get; set; }

        [Inject]
        public ILives lives { get; set; }
        
        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public ITimeService timeService { get; set; }

        [Inject]
        public UpdateOffersSignal updateOffers { get; set; }

        float _timeElapse;

        protected override void WireUp()
        {
            updateAppUI.AddListener(RefreshView);
            slowUpdate.AddListener(OnUpdate);
            // ExecuteIfAcceptingInput wraps the handler, and the handler also checks
            // IfAcceptingInput internally.
            view.onAddLives += ExecuteIfAcceptingInput(OnAddLives);
            view.onAddCurrency += ExecuteIfAcceptingInput(OnAddCurrency);
        }

        protected override void TearDown()
        {
            updateAppUI.RemoveListener(RefreshView);
            slowUpdate.RemoveListener(OnUpdate);
            // The view exposes plain Action properties, so they are overwritten with empty
            // lambdas; the view's button methods can then still invoke them without throwing.
            view.onAddLives = () => {};
            view.onAddCurrency = () => {};
        }

        protected override void OnShow()
        {
            base.OnShow();
            view.visibility = true;
            RefreshView();
        }

        /// <summary>
        /// The timer text has three cases. With unlimited lives it shows the time left on that
        /// bonus. Below max lives with nextLifeAt still in the future, it counts down to the next
        /// life. Otherwise it shows the localized lives-full text.
        /// </summary>
        public override void RefreshView()
        {
            var epochtime = Alsanor.ThreadSafe.Time.EpochTime();
            
            var isUnlimitedLivesActive = user.IsUnlimitedLivesActive();
            
            view.unlimitedLivesActive = isUnlimitedLivesActive;
            
            view.shorterLivesRefillDurationEventActive = events.currentEventType == EventTypeId.ShorterLivesRefillDuration;

            if (isUnlimitedLivesActive)
            {
                var timeSpan = TimeSpan.FromSeconds(user.GetUnlimitedLivesTimeRemaining());
                view.timeToRefill = FormatTimeSpan(timeSpan);
            }
            else if (user.lives < lives.maxLives && user.nextLifeAt > epochtime)
            {
                // For example, nextLifeAt 125 s ahead of now gives "02:05".
                var timeSpan = TimeSpan.FromSeconds(user.nextLifeAt - Alsanor.ThreadSafe.Time.EpochTime());
                view.timeToRefill = FormatTimeSpan(timeSpan);
            }
            else
            {
                view.timeToRefill = localizationService.GetText("ui_lives_full");
            }

            view.currencyText = user.currency.ToString();
            view.lives = user.lives.ToString();
            view.Refresh();
            // Both buttons are enabled only in the Active state, so a Background HUD keeps
            // updating its numbers but shows inactive buttons.
            view.addLivesButtonEnabled = _viewState == UIFlow.ViewState.Active;
            view.addCurrencyButtonEnabled = _viewState == UIFlow.ViewState.Active;
        }

        static string FormatTimeSpan(TimeSpan timeSpan)
        {
            // TotalHours is truncated, so 3725 s becomes "1:02:05", 26 h becomes "26:00:00", and
            // 125 s becomes "02:05".
            return timeSpan.TotalHours >= 1
                ? $"{(int)timeSpan.TotalHours}:{timeSpan.Minutes:00}:{timeSpan.Seconds:00}"
                : $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
        }

        void OnUpdate(float deltaTime)
        {
            // Ticks in any other state are ignored, and the accumulator keeps its value.
            if (_viewState == UIFlow.ViewState.Active ||
                _viewState == UIFlow.ViewState.Background)
            {
                _timeElapse += deltaTime;

                if (_timeElapse > UPDATE_INTERVAL)
                {
                    RefreshView();
                    // Resetting to 0 discards any overshoot past the interval.
                    _timeElapse = 0;
                }
            }
        }

        void OnAddLives()
        {
            IfAcceptingInput(() =>
            {
                // The local copy is what the stored callback dispatches on, whenever the lives
                // screen later runs it.
                var target = managedViewEvent;
                // The callback dispatches "!ShowWorldMap" without the screen prefix.
                uiState.addLives.callback = () => target.Dispatch("!ShowWorldMap");
                uiState.addLives.referrer = UIState.AddLives.Referrer.WorldMap;

                managedViewEvent.Dispatch(_screenId + "!AddLives");
            });
        }

        void OnAddCurrency()
        {
            IfAcceptingInput(() =>
            {
                var target = managedViewEvent;
                var updateOffers_ = updateOffers;
                uiState.addCurrency.Reset();
                uiState.worldMap.Reset();
                // The success flag is not read: offers are updated and the world map is shown
                // after any finished purchase.
                uiState.addCurrency.onPurchaseFinished = success =>
                {
                    updateOffers_.Dispatch();
                    target.Dispatch("!ShowWorldMap");
                };
                managedViewEvent.Dispatch(_screenId + "!AddCurrency");    
            });
        }
    }
}
