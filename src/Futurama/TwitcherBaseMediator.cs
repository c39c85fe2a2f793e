/*
 * Base mediator for feed screens. It turns feed entries into TwitchViewData rows and handles
 * shared navigation. Once registered, it refreshes the view on every SlowUpdateSignal tick, which
 * keeps relative times and like texts current as time passes. CreateTwitchViewData builds each row
 * through FormatTime and FormatLikes, both reading localized text keyed by author or entry id.
 * AddSystemTwitch adds a follow notice the first time an author appears. Navigation dispatches
 * transition strings on managedViewEvent, and closing runs through the loading screen first.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Alsanor.Futurama
{
    public class TwitcherBaseMediator<T> : ManagedMediator<T> where T : IWireableView
    {
        protected const string CONTACT_TRANSITION = "!ShowContacts";
        protected const string CLOSE_TWITCHER_TRANISITION = "!Close";
        protected const string HOME_TRANSITION = "!Home";
        [Inject]
        public ITwitcherConfig twitcherConfig { get; set; }
        [Inject]
        public ITwitcherUserFeed userFeed { get; set; }
        [Inject]
        public ITwitcherFeedDataService twitcherDataService { get; set; }
        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public INativeShareService shareService { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public SlowUpdateSignal slowUpdate { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // Removed again in OnRemove; otherwise the mediator would keep refreshing after it is
            // gone.
            slowUpdate.AddListener(OnUpdate);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            slowUpdate.RemoveListener(OnUpdate);
        }

        private void OnUpdate(float deltaTime)
        {
            RefreshView();
        }

        protected override void OnBackButtonPressed()
        {
            IfAcceptingInput(() =>
            {
                // An empty backTransition makes back do nothing. The close transition goes through
                // OnClose so the loading screen runs first; any other value is dispatched as is.
                if (!string.IsNullOrEmpty(uiState.twitcher.backTransition))
                {
                    if (uiState.twitcher.backTransition == CLOSE_TWITCHER_TRANISITION)
                    {
                        OnClose();
                    }
                    else
                    {
                        managedViewEvent.Dispatch(uiState.twitcher.backTransition);
                    }
                }
            });
        }

        protected TwitchViewData CreateTwitchViewData(TwitchBase twitch, DateTime time)
        {
            var view = new TwitchViewData();
            view.author = twitch.author;
            view.realName = localizationService.GetText(string.Format("twitcher_{0}_realname", twitch.author));
            view.twitcherName = localizationService.GetText(string.Format("twitcher_{0}_twitchername", twitch.author));
            view.text = localizationService.GetText(string.Format("twitch_{0}", twitch.id));
            view.time = FormatTime(time);
            view.likes = FormatLikes(twitch, time);
            // Entries whose author id is twitcher get their own style.
            view.style = twitch.author == "twitcher" ? TwitchViewStyle.Twitcher : TwitchViewStyle.Normal;
            return view;
        }

        protected string FormatTime(DateTime time)
        {
            // Buckets by truncated whole units. For example, 30 seconds ago gives the now text, 45
            // minutes gives minutes with 45, 5.5 hours gives hours with 5, and 3.2 days gives days
            // with 3.
            var delta = ThreadSafe.Time.Now() - time;
            var formatted = string.Empty;
            if (delta.TotalMinutes < 1)
            {
                formatted = localizationService.GetText("twitcher_date_now");
            }
            else if (delta.TotalHours < 1)
            {
                formatted = localizationService.GetText("twitcher_date_minutes", (int)delta.TotalMinutes);
            }
            else if (delta.TotalDays < 1)
            {
                formatted = localizationService.GetText("twitcher_date_hours", (int)delta.TotalHours);
            }
            else
            {
                formatted = localizationService.GetText("twitcher_date_days", (int)delta.TotalDays);
            }
            return formatted;
        }

        protected string FormatLikes(TwitchBase twitch, DateTime twitchTime)
        {
            // One like becomes possible per likeDelaySeconds since the entry's time, named
            // characters first, then anonymous ones. With a 60 s delay and 300 s elapsed, 5 are
            // possible, so 3 character likes and 10 anonymous show all 3 names plus 2 others. At
            // 120 s only 2 names show, and the anonymous count goes negative, which counts as
            // none. likeDelaySeconds must be non-zero.
            var totalPossibleLikes = (int)(DateTime.Now - twitchTime).TotalSeconds / settings.twitcher.likeDelaySeconds;
            var characterLikesCount = Math.Min(totalPossibleLikes, twitch.characterLikes.Length);
            var anonymousLikesCount = Math.Min(totalPossibleLikes - twitch.characterLikes.Length, twitch.anonymousLikeCount);
            if (characterLikesCount > 0)
            {
                if (anonymousLikesCount > 0)
                {
                    // All shown names go into one comma-separated list here; the anonymous count
                    // is passed separately.
                    var namesText = ConcatenateNames(twitch.characterLikes, characterLikesCount);
                    if (anonymousLikesCount == 1)
                    {
                        return localizationService.GetText("twitcher_likes_multipe_names_and_one_other", namesText);
                    }
                    else
                    {
                        return localizationService.GetText("twitcher_likes_multiple_names_and_multiple_others", namesText, anonymousLikesCount);
                    }
                }
                else    
                {
                    if (characterLikesCount == 1)
                    {
                        return localizationService.GetText("twitcher_likes_single_name", GetRealname(twitch.characterLikes[0]));
                    }
                    else
                    {
                        // With two or more names only, the last one is passed apart from the rest,
                        // e.g. "A, B" and "C" for three.
                        var first = ConcatenateNames(twitch.characterLikes, characterLikesCount - 1);
                        var last = GetRealname(twitch.characterLikes[characterLikesCount - 1]);
                        return localizationService.GetText("twitcher_likes_multiple_names", first, last);
                    }
                }
            }
            else if (anonymousLikesCount > 1)
            {
                return localizationService.GetText("twitcher_likes_multiple_others", anonymousLikesCount);
            }
            else if (anonymousLikesCount == 1)
            {
                return localizationService.GetText("twitcher_likes_one_other");
            }
            return localizationService.GetText("twitcher_likes_none");
        }

        protected string ConcatenateNames(string[] characterLikes, int count)
        {
            var names = string.Empty;
            // count must not exceed the array length; zero gives an empty string.
            for (var i = 0; i < count; i++)
            {
                if (i > 0)
                {
                    names += ", ";
                }
                names += GetRealname(characterLikes[i]);
            }
            return names;
        }

        protected string GetRealname(string character)
        {
            var key = string.Format("twitcher_{0}_realname", character);
            return localizationService.GetText(key);
        }

        protected void AddSystemTwitch(HashSet<string> knownAuthors, TwitchBase twitch, TwitcherUserFeed.Item feedItem, List<TwitchViewData> twitchViewData)
        {
            // knownAuthors is shared across the calls of one feed build. Only the first entry from
            // each author adds anything, and that author is then recorded so later entries are
            // skipped. Initial entries record the author but produce no notice.
            if (!knownAuthors.Contains(twitch.author))
            {
                knownAuthors.Add(twitch.author);
                if (!twitch.isInitial)
                {
                    var twitcherName = localizationService.GetText(string.Format("twitcher_{0}_twitchername", twitch.author));
                    twitchViewData.Add(new TwitchViewData
                    {
                        author = "twitcher",
                        text = localizationService.GetText("twitcher_start_following", twitcherName),
                        time = FormatTime(feedItem.dateTime),
                        style = TwitchViewStyle.System
                    });
                }
            }
        }

        protected void OnShare(Rect rect)
        {
            // The tracking event is sent before the share call.
            var data = new Dictionary<string, object>();
            data.Add("st1", "Share");
            trackingService.TrackEvent("Twitcher", data);
            shareService.ShareScreenshotWithRandomText("twitcher_share_text", rect);
        }

        protected virtual void OnHome()
        {
            managedViewEvent.Dispatch(HOME_TRANSITION);
        }

        protected virtual void OnContacts()
        {
            managedViewEvent.Dispatch(CONTACT_TRANSITION);
        }

        protected virtual void OnClose()
        {
            // Captured now so the loading callback dispatches through this event instance whenever
            // it runs.
            var managedViewEvent = this.managedViewEvent;
            loadingScreenService.StartLoading(() =>
            {
                managedViewEvent.Dispatch(CLOSE_TWITCHER_TRANISITION);
            });
        }
    }

}
