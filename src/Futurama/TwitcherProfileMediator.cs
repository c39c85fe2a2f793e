using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The profile of uiState.twitcher.selectedCharacter, opened from the timeline or the contact
    /// list. Back returns to where it was opened from.
    /// </summary>
    public class TwitcherProfileMediator : TwitcherBaseMediator<ITwitcherProfileView>
    {
        public override void OnRegister()
        {
            base.OnRegister();

            view.onClose += OnClose;
            view.onHome += OnHome;
            view.onContacts += OnContacts;
            view.onShare += OnShare;
        }

        public override void OnRemove()
        {
            base.OnRemove();

            view.onClose -= OnClose;
            view.onHome -= OnHome;
            view.onContacts -= OnContacts;
            view.onShare -= OnShare;
        }

        public override void RefreshView()
        {
            string character = uiState.twitcher.selectedCharacter;

            view.homeText = localizationService.GetText("twitcher_home");
            view.contactsText = localizationService.GetText("twitcher_contacts");
            view.shareButtonText = localizationService.GetText("twitcher_share");

            view.SetProfile(new TwitchViewData()
            {
                author = character,
                realName = localizationService.GetText(string.Format("twitcher_{0}_realname", character)),
                twitcherName = localizationService.GetText(string.Format("twitcher_{0}_twitchername", character)),
            });
            view.SetItems(GetTwitches(character));
        }

        /// <summary>
        /// The character's twitches from the user's feed, newest first. Feed ids missing from the
        /// config are skipped.
        /// </summary>
        public List<TwitchViewData> GetTwitches(string character)
        {
            List<TwitchViewData> data = new List<TwitchViewData>();

            userFeed.items.Sort((a, b) => a.time.CompareTo(b.time));

            foreach (var feedItem in userFeed.items)
            {
                TwitchBase twitch;
                if (!twitcherConfig.twitches.TryGetValue(feedItem.id, out twitch) || twitch.author != character)
                {
                    continue;
                }
                data.Add(CreateTwitchViewData(twitch, feedItem.dateTime));
            }

            data.Reverse();

            return data;
        }

        /// <summary>
        /// Leaving for contacts makes Back from there return to the timeline.
        /// </summary>
        protected override void OnContacts()
        {
            uiState.twitcher.backTransition = HOME_TRANSITION;

            base.OnContacts();
        }
    }
}
