namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using System.Linq;
    using Alsanor.Strange.Mediators;

    /// <summary>
    /// The current level's highscore list: the player, the Facebook friends with a score for the
    /// level and the rival characters ahead of the player, best score first, centred on the
    /// player. Clicking a friend sends them lives, once per block duration.
    /// </summary>
    public class HighscoreMediator : Mediator<IHighscoreView>
    {
        private const string SEND_LIVES_REQUEST = "send_lives";

        [Inject]
        public IFacebookService facebookService { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public IImageCachingService imageCache { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public GetFakeFriendsScoresSignal getFakeFriendsScores { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            view.onItemClicked += OnItemClicked;
            facebookService.onLogin += RefreshView;
            facebookService.onLogout += RefreshView;

            RefreshView();
        }

        public override void OnRemove()
        {
            view.onItemClicked -= OnItemClicked;
            facebookService.onLogin -= RefreshView;
            facebookService.onLogout -= RefreshView;

            base.OnRemove();
        }

        private void RefreshView()
        {
            int worldIndex = levelDataProvider.currentWorldIndex;
            int levelIndex = levelDataProvider.currentLevelIndex;
            int timeNow = ThreadSafe.Time.EpochTime();

            List<HighscoreItemData> scores = new List<HighscoreItemData>();
            HighscoreItemData localUser = new HighscoreItemData
            {
                name = localizationService.GetText(LocalizationKey.UI_HIGHSCORE_YOU),
                score = user.GetScore(worldIndex, levelIndex),
                sendType = HighscoreItemData.FacebookSendType.None,
                isLocalUser = true
            };
            scores.Add(localUser);

            foreach (FacebookUser friend in facebookService.GetUsersWithScoresForLevel(worldIndex, levelIndex))
            {
                // The player is already listed from the local save.
                if (friend.isLocalPlayer)
                {
                    continue;
                }
                scores.Add(new HighscoreItemData
                {
                    name = friend.name,
                    score = friend.GetScore(worldIndex, levelIndex),
                    spriteId = friend.imageId,
                    sprite = imageCache.GetImage(friend.imageId),
                    facebookId = friend.facebookId,
                    sendType = HighscoreItemData.FacebookSendType.Lives,
                    // Lives can go to a friend again once the block duration since the last send
                    // has passed.
                    sendAvailable = friend.GetRequestTimer(SEND_LIVES_REQUEST) + settings.requestBlockDurationLives < timeNow
                });
            }

            getFakeFriendsScores.Dispatch(scores);

            // OrderByDescending is stable, so the player stays above an equal score.
            scores = scores.OrderByDescending(item => item.score).ToList();
            for (int i = 0; i < scores.Count; i++)
            {
                scores[i].index = i;
            }

            view.thousandsSeparator = localizationService.GetText(LocalizationKey.THOUSANDS_SEPARATOR);
            view.SetScores(scores, scores.IndexOf(localUser));
            view.Refresh();
        }

        /// <summary>
        /// The request is queued and flushed with the title and message keys of its type, and the
        /// friend's timer blocks the next send.
        /// </summary>
        private void OnItemClicked(string facebookId)
        {
            FacebookUser friend = facebookService.GetUsersWithScoresForLevel(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex)
                .Find(item => item.facebookId == facebookId);
            if (friend == null)
            {
                return;
            }

            Dictionary<string, object> data = new Dictionary<string, object>();
            data["type"] = SEND_LIVES_REQUEST;
            facebookService.requestService.EnqueueAppRequest(
                SEND_LIVES_REQUEST,
                facebookId,
                localizationService.GetText(LocalizationKey.FB_REQUEST_TITLE_ + SEND_LIVES_REQUEST),
                localizationService.GetText(LocalizationKey.FB_REQUEST_MESSAGE_ + SEND_LIVES_REQUEST, 1),
                data);
            facebookService.requestService.Flush();
            friend.SetRequestTimer(SEND_LIVES_REQUEST);
            facebookService.SavePersistentData();

            RefreshView();
        }
    }
}
