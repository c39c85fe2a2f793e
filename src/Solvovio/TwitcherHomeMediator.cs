/*
 * Drives the Twitcher home feed. On each show it stamps the open time, saves, tracks where the
 * screen was opened from and builds the twitch list. Character and contacts navigation store a
 * back transition to home in the shared UI state before moving on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.ThreadSafe;

namespace Alsanor.Solvovio
{

    public class TwitcherHomeMediator : TwitcherBaseMediator<ITwitcherHomeView>
    {
        /// <summary>
        /// Minutes added to the current time when recording the last open time.
        /// </summary>
        const float OPEN_TIME_OFFSET = 1.0f;
        public TwitcherHomeMediator() : base() {}

		public override void OnRegister()
		{
			base.OnRegister();

			view.onClose += OnClose;
			view.onCharacterClicked += OnCharacterClicked;
            view.onShare += OnShare;
            view.onContacts += OnContacts;
		}

		public override void OnRemove()
		{
			base.OnRemove();

			view.onClose -= OnClose;
			view.onCharacterClicked -= OnCharacterClicked;
            view.onShare -= OnShare;
            view.onContacts -= OnContacts;
		}

        public override void RefreshView()
        {
            view.homeText = localizationService.GetText("twitcher_home");
            view.contactsText = localizationService.GetText("twitcher_contacts");
            view.shareButtonText = localizationService.GetText("twitcher_share");
            
            view.SetItems(GetTwitches());
        }

        /// <summary>
        /// Sets the open time to one minute from now and saves and syncs it before the close back
        /// transition is set and loading finishes.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            
            userFeed.lastTwitchOpenTime = Alsanor.ThreadSafe.Time.Now().AddMinutes(OPEN_TIME_OFFSET);
            twitcherDataService.SaveAndSync();

            uiState.twitcher.backTransition = CLOSE_TWITCHER_TRANISITION;
            
            loadingScreenService.FinishLoading();
            
            TrackOpeningTwitcher();
        }

        /// <summary>
        /// Tracks an open only when a source is set, then resets the source to None so a later show
        /// without a new source is not tracked.
        /// </summary>
        private void TrackOpeningTwitcher()
        {
            if (uiState.twitcher.source != UIState.Twitcher.Source.None)
            {
                trackingService.TrackEvent("Twitcher", new Dictionary<string, object>
                {
                    {"st1", "Open"},
                    {"st2", uiState.twitcher.source.ToString()}
                });
                
                uiState.twitcher.source = UIState.Twitcher.Source.None;
            }
        }

        /// <summary>
        /// Sorts the shared feed in place, oldest first, and skips ids missing from the config.
        /// Anything AddSystemTwitch appends lands just before its twitch, so after the reversal it
        /// follows the twitch and the newest twitch comes first.
        /// </summary>
        public List<TwitchViewData> GetTwitches()
        {
            List<TwitchViewData> data = new List<TwitchViewData>();
            
            userFeed.items.Sort((a,b) => a.time.CompareTo(b.time));
            
            HashSet<string> charactersAdded = new HashSet<string>(){ "twitcher" };
            
            foreach(var feedItem in userFeed.items){
                TwitchBase twitch;
                
                if (!twitcherConfig.twitches.TryGetValue(feedItem.id, out twitch))
                {
                    continue;
                }

                AddSystemTwitch(charactersAdded, twitch, feedItem, data);
                data.Add(CreateTwitchViewData(twitch, feedItem.dateTime));
            }
            
            data.Reverse();
            
            return data;
        }

        private void OnCharacterClicked(string character)
        {
            uiState.twitcher.selectedCharacter = character;
            uiState.twitcher.backTransition = HOME_TRANSITION;
            managedViewEvent.Dispatch("!ShowProfile");
        }

        /// <summary>
        /// Sets the back transition to home before the base contacts handling runs.
        /// </summary>
        protected override void OnContacts()
        {
            uiState.twitcher.backTransition = HOME_TRANSITION;
            
            base.OnContacts();
        }
    }
}
