/*
 * Builds the Twitcher contacts list: one row per author who has a configured twitch in the user's
 * feed, ordered so that authors first seen most recently come first. Clicking a row stores the
 * character in shared UI state and opens that profile with a back transition to contacts.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Solvovio
{

    public class TwitcherContactsMediator : TwitcherBaseMediator<ITwitcherContactsView>
    {
        public TwitcherContactsMediator() : base() {}

		public override void OnRegister()
		{
			base.OnRegister();

			view.onClose += OnClose;
			view.onCharacterClicked += OnCharacterClicked;
			view.onHome += OnHome;
		}

		public override void OnRemove()
		{
			base.OnRemove();

			view.onClose -= OnClose;
			view.onCharacterClicked -= OnCharacterClicked;
			view.onHome -= OnHome;
		}

        /// <summary>
        /// The back transition is set before the base OnShow runs.
        /// </summary>
        protected override void OnShow()
        {
            uiState.twitcher.backTransition = HOME_TRANSITION;
            
            base.OnShow();
        }

        public override void RefreshView()
        {    
            view.homeText = localizationService.GetText("twitcher_home");
            view.contactsText = localizationService.GetText("twitcher_contacts");

            view.SetItems(GetContacts());
        }

        /// <summary>
        /// Sorts the shared feed in place by time, oldest first, and skips ids missing from the
        /// config. The set is seeded with "twitcher", so that author is never listed. Each author
        /// is added at their earliest twitch, then the list is reversed. Feed A@1, B@2, A@3 gives
        /// A, B, which reverses to B, A.
        /// </summary>
        public List<TwitchViewData> GetContacts()
        {
            List<TwitchViewData> data = new List<TwitchViewData>();
            
            userFeed.items.Sort((a,b) => a.time.CompareTo(b.time));
            
            HashSet<string> characterWithTwitch = new HashSet<string>(){ "twitcher" };
            
            foreach(var feedItem in userFeed.items){
                TwitchBase twitch;
                
                if (!twitcherConfig.twitches.TryGetValue(feedItem.id, out twitch))
                {
                    continue;
                }
                
                if (!characterWithTwitch.Contains(twitch.author))
                {
                    characterWithTwitch.Add(twitch.author);
                    data.Add(new TwitchViewData()
                    {
                        author = twitch.author,
                        realName = localizationService.GetText($"twitcher_{twitch.author}_realname"),
                        twitcherName = localizationService.GetText($"twitcher_{twitch.author}_twitchername"),
                    });
                }
            }
            
            data.Reverse();
            
            return data;
        }

        private void OnCharacterClicked(string character)
        {
            uiState.twitcher.selectedCharacter = character;
            uiState.twitcher.backTransition = CONTACT_TRANSITION;
            managedViewEvent.Dispatch("!ShowProfile");
        }
    }
}
