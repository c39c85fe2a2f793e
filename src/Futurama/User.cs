#define USE_FACEBOOK_SHARING

using UnityEngine;
using System;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Alsanor.Utils;
using System.Collections;
using System.Collections.Generic;
using static Alsanor.Futurama.Collection;
using Alsanor.ThreadSafe;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Futurama
{
    public class User : UserBase, IUser
    {
        public User()
        {
            _lives = 5;
            hasReceivedInitialCurrency = false;
            hasSound = hasMusic = hasReminderNotifications = hasFullLivesNotification = hasNewLevelsAvailableNotification = true;
            hasTwitcherNotifications = true;
            hasDownloadWIFIOnly = true;
            hasLowPowerMode = false;
            hasStoryEnabled = true;

            levelStars = new List<List<int>>();
            cascadeHistory = new List<int>();
            movesHistory = new List<int>();
            crashHistory = new List<bool>();
            _boosts = new Dictionary<BoostType, BoostData>();

            didStartLevel = false;

            language = "__none__";
            ratedVersion = String.Empty;
            showRateUsScreen = true;
            askToRateUsAfterLevel = 0;

            eTag = "____NOT_SET____";

            starterPackUnlockTime = 0;

            shouldShowPostLevelWindows = true;

            progressMarkers = new User.ProgressMarkers();

            events = new User.Events();

            cardOffers = new User.CardOffers();

            offerHistory = new Dictionary<string, int>();

            activatedDeepLinks = new List<string>();

            nextLifeAt = 0;

            nextAdSpinAt = 0;

            diamondWheelRewardIndex = 0;

            numberOfDiamondSpins = 0;

            numberOfAdSpins = 0;

            diamondJackpotRewardIndex = -1;

            adSpinJackpotRewardIndex = -1;

            hasUsedAdSpin = false;

            hasUsedCashSpin = false;

            unlimitedLivesEnd = 0;

            unlimitedBoostActive = new Dictionary<BoostType, bool>();

            unlimitedBoostEndTimes = new Dictionary<BoostType, int>();

            unlimitedBoostPreviousTimes = new Dictionary<BoostType, int>();

            unlimitedLivesLast = 0;

            currency = 0;

            lastMatchAt = 0;

#if USE_FACEBOOK_SHARING
            showedFacebookLoginPopupAmount = 0;
#endif

#if USE_FACEBOOK_SHARING
            askToFacebookLoginAfterLevel = 0;
#endif

#if USE_FACEBOOK_SHARING
            recievedFacebookLoginReward = false;
#endif

            collectionsData = new User.CollectionsData();

            shipData = new User.ShipData();

            dailyBucks = new DailyBucks();
        }

        [Inject] public ISettings settings { get; set; }

        [Inject] public ILives livesData { get; set; }

        public const string CURRENCY_KEY = "currency";
        private int _currency;
        public int currency
        {
            get { return _currency; }
            set { _currency = value; }
        }

        public bool didStartLevel { get; set; }

        // LIVES
        public const string LIVES_KEY = "lives";
        private int _lives;
        public int lives
        {
            get { return _lives; }
            set {
                _lives = Mathf.Clamp(value, 0, livesData.maxLives);
                if(value > livesData.maxLives) Log.Info(string.Format("CANNOT SET LIFES TO {0} -> MAX LIVES IS {1}", value, settings.maxLives));
            }
        }

        // LIVES TIMER
        public const string NEXT_LIFE_AT_KEY = "nextLifeAt";
        public int nextLifeAt { get; set; }

        // ADSPIN TIMER
        public const string NEXT_ADSPIN_AT_KEY = "nextAdSpinAt";
        public int nextAdSpinAt { get; set; }

        // Prize index of the diamond wheel; equals the slot on which the cursor halted during last diamond wheel spin
        public const string DIAMOND_WHEEL_PRIZE_INDEX_KEY = "diamondWheelPrizeIndex";
        public int diamondWheelRewardIndex { get; set; }

        // Amount of times user has used a diamond wheel spin
        public const string NUMBER_OF_DIAMOND_SPINS_KEY = "numberOfDiamondWheelSpins";
        public int numberOfDiamondSpins { get; set; }

        // Amount of times user has used Ad wheel spins
        public const string NUMBER_OF_AD_SPINS_KEY = "numberOfAdWheelSpins";
        public int numberOfAdSpins { get; set; }

        public const string DIAMOND_WHEEL_JACKPOT_REWARD_KEY = "diamondJackpotRewardIndex";
        public int diamondJackpotRewardIndex { get; set; }

        public const string AD_WHEEL_JACKPOT_REWARD_KEY = "adSpinJackpotRewardIndex";
        public int adSpinJackpotRewardIndex { get; set; }


        public bool boughtCurrencySuccessful { get; set; }



        // If the user has used a add spin once
        public const string HAS_USED_ADSPIN_KEY = "hasUsedAdSpin";
        public bool hasUsedAdSpin { get; set; }

        // If the user has used a cash spin once
        public const string HAS_USED_CASHSPIN_KEY = "hasUsedCashSpin";
        public bool hasUsedCashSpin { get; set; }

        // Unlimited lives boost
        public const string UNLIMITED_LIVES_END_KEY = "unlimitedLivesEnd";
        public int unlimitedLivesEnd { get; set; }

        // Unlimited boost activity values
        public const string UNLIMITED_BOOST_END_KEY = "unlimitedBoostEnd";
        public Dictionary<BoostType, bool> unlimitedBoostActive { get; set; }

        //Unlimited boost
        public const string UNLIMITED_BOOST_PREVIOUS_KEY = "unlimitedBoostPrevious";
        public Dictionary<BoostType, int> unlimitedBoostEndTimes { get; set; }
        public Dictionary<BoostType, int> unlimitedBoostPreviousTimes { get; set; }

        // Last time unlimited lives boost was active
        public const string UNLIMITED_LIVES_LAST_KEY = "unlimitedLivesLast";
        public int unlimitedLivesLast { get; set; }

        // LAST_MATCH_AT_KEY
        public const string LAST_MATCH_AT_KEY = "lastMatchAt";
        public int lastMatchAt { get; set; }

        // INITIAL_ROUND
        public const string HAS_RECEIVED_INITIAL_CURRENCY_KEY = "hasReceivedInitialCurrency";
        public bool hasReceivedInitialCurrency { get; set; }

        // SOUND_ON
        public const string HAS_SOUND_KEY = "hasSound";
        public bool hasSound { get; set; }

        // SONG_ON
        public const string HAS_MUSIC_KEY = "hasMusic";
        public bool hasMusic { get; set; }

        public const string HAS_DOWNLOAD_WIFI_ONLY = "hasDownloadWIFIOnly";
        public bool hasDownloadWIFIOnly { get; set; }

        public const string HAS_LOW_POWER_MODE = "hasLowPowerMode";
        public bool hasLowPowerMode { get; set; }

        // HAS_FULL_LIVES_NOTIFICATION
        public const string HAS_FULL_LIVES_NOTIFICATION_KEY = "hasFullLivesNotification";
        public bool hasFullLivesNotification { get; set; }

        // HAS_REMINDER_NOTIFICATION
        public const string HAS_REMINDER_NOTIFICATIONS_KEY = "hasReminderNotifications";
        public bool hasReminderNotifications { get; set; }

        // HAS_NEW_LEVELS_AVAILABLE_NOTIFICATION
        public const string HAS_NEW_LEVELS_KEY = "hasNewLevelsNotifications";
        public bool hasNewLevelsAvailableNotification { get; set; }

        // HAS_TWITCHER_NOTIFICATION
        public const string HAS_TWITCHER_NOTIFICATIONS_KEY = "hasTwitcherNotifications";
        public bool hasTwitcherNotifications { get; set; }

        // Boosts
        public const string BOOSTS_KEY = "boosts";
        public const string PREGAME_BOOSTS_KEY = "pregameBoosts";
        Dictionary<BoostType, BoostData> _boosts;

        // Lan
        public const string LANGUAGE_KEY = "lan";

        // Stars
        public const string LEVEL_STARS_KEY = "levelStars";
        public List<List<int>> levelStars { get; set; }
        public bool isStarsNew { get; set; }

        // Lan
        public string language { get; set; }

        // Has Story
        public const string HAS_STORY_ENABLED_KEY = "hasStoryEnabled";
        public bool hasStoryEnabled { get; set; }

        // DID_START_LEVEL
        public const string DID_START_LEVEL_KEY = "didStartLevel";

        // WORLDMAP_TUTORIAL
        public const string WORLDMAP_TUTORIAL = "worldmapTutorial";

        // CASCADE_HISTORY
        public const string CASCADE_HISTORY = "cascadeHistory";
        private const int CASCADE_HISTORY_LENGTH = 10;
        public List<int> cascadeHistory { get; private set; }

        // MOVES_HISTORY
        public const string MOVES_HISTORY = "movesHistory";
        private const int MOVES_HISTORY_LENGTH = 5;
        public List<int> movesHistory { get; private set; }

        // CRASH HISTORY
        public const string CRASH_HISTORY = "crashHistory";
        const int START_BOOST_AMOUNT = 0;
        public List<bool> crashHistory { get; set; }

        // Rate Us
        public const string RATED_VERSION = "ratedVersion";
        public string ratedVersion { get; set; }
        public const string ASK_TO_RATE_US_AFTER_LEVEL = "askToRateUsAfterLevel";
        public int askToRateUsAfterLevel { get; set; }
        public const string SHOW_RATE_US_SCREEN = "showRateUsScreen";
        public bool showRateUsScreen { get; set; }

        // Showed facebook login amount
        public const string SHOWED_FACEBOOK_LOGIN_AMOUNT_KEY = "showedFacbebookLoginAmount";
        public int showedFacebookLoginPopupAmount { get; set; }


        // Ask to facebook login after level
        public const string ASK_TO_FACEBOOK_LOGIN_AFTER_LEVEL_KEY = "askToFacebookLoginAfterLevel";
        public int askToFacebookLoginAfterLevel { get; set; }

        // Recieved facebook login reward
        public const string RECIEVED_FACEBOOK_LOGIN_REWARD = "recievedFacebookLoginReward";
        public bool recievedFacebookLoginReward { get; set; }

        // etag
        public const string E_TAG = "etag";
        public string eTag { get; set; }

        // STARTERPACK UNLOCK TIME
        public const string STARTERPACK_UNLOCK_TIME = "starterpackUnlockTime";
        public int starterPackUnlockTime { get; set; }

        // HAS_BOUGHT_STARTERPACK
        public const string HAS_BOUGHT_STARTERPACK = "hasBoughtStarterPack";
        private bool _hasBoughtStarterPack;
        public bool hasBoughtStarterPack
        {
            get
            {
                return _hasBoughtStarterPack;
            }
            set
            {
                _hasBoughtStarterPack = value;
            }
        }

        public bool shouldShowPostLevelWindows { get; set; }

        public class ProgressMarkers : IUpdateable
        {
            public const string PROGRESS_MARKERS = "progressMarkers";
            private HashSet<string> _progressMarkers;

            public ProgressMarkers()
            {
                _progressMarkers = new HashSet<string>();
            }

            public void Update(JSONNode data)
            {
                _progressMarkers.Clear();
                if (data.HasKey(PROGRESS_MARKERS))
                {
                    foreach (JSONNode marker in data.GetCollection(PROGRESS_MARKERS))
                    {
                        _progressMarkers.Add(marker.AsString());
                    }
                }
            }

            public void Reset()
            {
                _progressMarkers.Clear();
            }

            public void Export(JSONNode data)
            {
                data.Add(PROGRESS_MARKERS, new List<string>(_progressMarkers));
            }

            public void Add(string marker)
            {
                _progressMarkers.Add(marker);
            }

            public void Remove(string marker)
            {
                if (_progressMarkers.Contains(marker))
                {
                    _progressMarkers.Remove(marker);
                }
            }

            public bool IsSet(string marker)
            {
                return _progressMarkers.Contains(marker);
            }

            public void AddModal(int worldIndex, Modal modal)
            {
                _progressMarkers.Add(ModalMarker(worldIndex, modal));
            }

            public bool IsModalSet(int worldIndex, Modal modal)
            {
                return _progressMarkers.Contains(ModalMarker(worldIndex, modal));
            }

            private string ModalMarker(int worldIndex, Modal modal)
            {
                return string.Format("mw{0}l{1}.{2}", worldIndex, modal.levelIndex, modal.displayTime == Modal.DisplayTime.LevelStart ? "s" : "e");
            }

            public void Add(int worldIndex, Comic comic)
            {
                _progressMarkers.Add(ComicMarker(worldIndex, comic));
            }

            public bool IsSet(int worldIndex, Comic comic)
            {
                return _progressMarkers.Contains(ComicMarker(worldIndex, comic));
            }

            private string ComicMarker(int worldIndex, Comic comic)
            {
                return string.Format("cw{0}l{1}.{2}", worldIndex, comic.levelIndex, comic.displayTime == Comic.DisplayTime.LevelStart ? "s" : "e");
            }
        }

        public ProgressMarkers progressMarkers { get; private set; }

        public class CardOffers : IUpdateable
        {
            public const string KEY_CURRENT_CARD_OFFERS = "currentCardOffers";
            public const string KEY_CURRENT_PRICES = "currentPrices";
            public const string KEY_BOUGHT_TIERS = "boughtTiers";

            public const string KEY_CARD_OFFERS_ROTATION_HISTORY = "cardOffersRotationHistory";

            public const string KEY_CARD_OFFERS_END_EVENT_KEY = "eventEndEpoch";

            public Dictionary<Card.Tier, List<string>> rotationHistory { get; private set; }

            public Dictionary<Card.Tier, string> currentCardOffers;
            public Dictionary<Card.Tier, int> currentPrices;
            public Dictionary<Card.Tier, bool> boughtTiers;
            public int endEventEpoch { get; set; }

            public CardOffers()
            {
                endEventEpoch = -1;
                rotationHistory = new Dictionary<Card.Tier, List<string>>
                {
                    { Card.Tier.Rare, new List<string>()},
              
                    {Card.Tier.VeryRare, new List<string>()},
               
                    {Card.Tier.Legendary, new List<string>()},
                   
                };
                currentCardOffers = new Dictionary<Card.Tier, string>
                {
                    { Card.Tier.Rare, null},
                    { Card.Tier.VeryRare, null},
                    { Card.Tier.Legendary, null}
                };
                currentPrices = new Dictionary<Card.Tier, int>
                {
                    { Card.Tier.Rare, 1000},
                    { Card.Tier.VeryRare, 1000},
                    { Card.Tier.Legendary, 1000}
                };
                boughtTiers = new Dictionary<Card.Tier, bool>
                {
                    { Card.Tier.Rare, false},
                    { Card.Tier.VeryRare, false},
                    { Card.Tier.Legendary, false}
                };
            }

            public void Update(JSONNode data)
            {
                // Current Card Offers
                currentCardOffers.Clear();
                JSONObject currentCardOffersData = data.GetDictionary(KEY_CURRENT_CARD_OFFERS);
                foreach (var tierInstanceIdPair in currentCardOffersData)
                {
                    currentCardOffers.Add((Card.Tier)Enum.Parse(typeof(Card.Tier), tierInstanceIdPair.Key), tierInstanceIdPair.Value.AsString());
                }

                // Current Prices
                currentPrices.Clear();
                JSONObject currentPricesData = data.GetDictionary(KEY_CURRENT_PRICES);
                foreach (var tierInstanceIdPair in currentPricesData)
                {
                    currentPrices.Add((Card.Tier)Enum.Parse(typeof(Card.Tier), tierInstanceIdPair.Key), tierInstanceIdPair.Value.AsInt());
                }

                // Bought tiers
                boughtTiers.Clear();
                JSONObject boughtTiersData = data.GetDictionary(KEY_BOUGHT_TIERS);
                foreach (var tierInstanceIdPair in boughtTiersData)
                {
                    boughtTiers.Add((Card.Tier)Enum.Parse(typeof(Card.Tier), tierInstanceIdPair.Key), tierInstanceIdPair.Value.AsBoolean());
                }

                // Card offers rotation history
                rotationHistory.Clear();
                JSONObject cardOffersRotationHistoryData = data.GetDictionary(KEY_CARD_OFFERS_ROTATION_HISTORY);

                List<string> cardInstanceIdList = new List<string>();
                foreach (var tierIdsPair in cardOffersRotationHistoryData)
                {
                    cardInstanceIdList = new List<string>();
                    JSONArray cardInstanceIdsData = tierIdsPair.Value.AsCollection();
                    foreach (JSONNode cardInstanceIdData in cardInstanceIdsData)
                        cardInstanceIdList.Add(cardInstanceIdData.ToString());

                    rotationHistory.Add((Card.Tier)Enum.Parse(typeof(Card.Tier), tierIdsPair.Key), cardInstanceIdList);
                }

                // Card Offers Rotation End Event
                endEventEpoch = data.GetInt(KEY_CARD_OFFERS_END_EVENT_KEY, 0);

            }

            public JSONNode Export()
            {

                JSONNode d = JSON.Factory.CreateObjectAsNode();

                // Current card Offers
                d.Add(KEY_CURRENT_CARD_OFFERS, currentCardOffers);

                // Current Prices
                d.Add(KEY_CURRENT_PRICES, currentPrices);

                // Bought tiers
                d.Add(KEY_BOUGHT_TIERS, boughtTiers);

                // Card offers rotation history
                d.Add(KEY_CARD_OFFERS_ROTATION_HISTORY, rotationHistory);

                // Card Offers Rotation End Event
                d.Add(KEY_CARD_OFFERS_END_EVENT_KEY, endEventEpoch);

                return d;
            }

        }

        public const string CARD_OFFERS_KEY = "cardOffers";
        public CardOffers cardOffers { get; set; }

        public class Events : IUpdateable
        {
            // CurrentEventID
            public const string KEY_CURRENT_EVENT_ID = "currentEventId";
            public int currentEventId { get; set; }

            public const string KEY_CURRENT_EVENT_END = "currentEventEnd";
            public int currentEventEnd { get; set; }

            public const string KEY_CURRENT_EVENT_LAST_TIMESTAMP = "currentEventLastTimestamp";
            public int currentEventLastTimestamp { get; set; }

            // LastEventID
            public const string KEY_LAST_EVENT_ID = "lastEventId";
            public int lastEventId { get; set; }

            public Events()
            {
                ResetCurrent();
                lastEventId = -1;
            }

            public void Update(JSONNode data)
            {
                currentEventId = data.GetInt(KEY_CURRENT_EVENT_ID, currentEventId);
                currentEventEnd = data.GetInt(KEY_CURRENT_EVENT_END, currentEventEnd);
                currentEventLastTimestamp = data.GetInt(KEY_CURRENT_EVENT_LAST_TIMESTAMP, currentEventLastTimestamp);
                lastEventId = data.GetInt(KEY_LAST_EVENT_ID, 0);
            }

            public JSONNode Export()
            {

                JSONNode d = JSON.Factory.CreateObjectAsNode();

                // Current events
                d.Add(KEY_CURRENT_EVENT_ID, currentEventId);

                // Current events
                d.Add(KEY_CURRENT_EVENT_END, currentEventEnd);

                // Current events
                d.Add(KEY_CURRENT_EVENT_LAST_TIMESTAMP, currentEventLastTimestamp);

                // Last Event
                d.Add(KEY_LAST_EVENT_ID, lastEventId);

                return d;
            }

            public void ResetCurrent()
            {
                currentEventId = -1;
                currentEventEnd = 0;
                currentEventLastTimestamp = 0;
            }

            public void Init(EventData eventData)
            {
                currentEventId = eventData.id;
                currentEventEnd = Time.EpochTime(eventData.end);
                currentEventLastTimestamp = Time.EpochTime();
            }

        }
        public const string EVENTS_KEY = "events";
        public Events events { get; private set; }

        public const string OFFER_HISTORY_KEY = "offerHistory";
        public Dictionary<string, int> offerHistory { get; private set; }

        public const string OFFER_PACKAGE_ID_KEY = "offerPackageId";
        public string offerPackageId { get; set; }

        public const string ACTIVATED_DEEPLINKS_KEY = "activatedDeepLinks";
        public List<string> activatedDeepLinks { get; private set; }

        public const string DAILY_BUCKS_KEY = "dailyBucks";
        public DailyBucks dailyBucks { get; set; }

        public class DailyBucks : IUpdateable
        {
            private const string KEY_SUBSCRIPTION_START = "subscriptionStart";
            private const string KEY_LAST_CLAIM = "lastClaim";
            private const string KEY_DURATION = "duration";
            private const string KEY_BUCKS_AMOUNT = "bucksAmount";
            private const string KEY_CLAIMED_DAYS = "claimedDays";

            public DailyBucks()
            {
                subscriptionStart = DateTime.MinValue;
                lastClaim = DateTime.MinValue;
                duration = 0;
                bucksAmount = 100;
                claimedDays = new bool[duration];
            }

            public DateTime subscriptionStart { get; set; }
            public DateTime lastClaim { get; set; }
            public int duration { get; set; }
            public int bucksAmount { get; set; }
            public bool[] claimedDays { get; set; }
            public DateTime subscriptionEnd
            {
                get
                {
                    return subscriptionStart.AddDays(duration).Date;
                }
            }

            public void Reset()
            {
                subscriptionStart = DateTime.MinValue;
                lastClaim = DateTime.MinValue;
                duration = 0;
                bucksAmount = 100;
                for (int i = 0; i < claimedDays.Length; i++)
                {
                    claimedDays[i] = false;
                }
            }

            public void Update(JSONNode data)
            {
                subscriptionStart = Time.FromEpochTime(data.GetInt(KEY_SUBSCRIPTION_START, Time.EpochTime(subscriptionStart))).Date;
                lastClaim = Time.FromEpochTime(data.GetInt(KEY_LAST_CLAIM, Time.EpochTime(lastClaim))).Date;
                duration = data.GetInt(KEY_DURATION, duration);
                bucksAmount = data.GetInt(KEY_BUCKS_AMOUNT, bucksAmount);

                JSONArray claimedDaysData = data.GetCollection(KEY_CLAIMED_DAYS);
                claimedDays = new bool[duration];

                if (claimedDaysData != null)
                {
                    for (int i = 0; i < claimedDaysData.Count; i++)
                    {
                        claimedDays[i] = claimedDaysData[i].AsBoolean();
                    }
                }

            }

            public JSONNode Export()
            {

                JSONNode d = JSON.Factory.CreateObjectAsNode();

                d.Add(KEY_SUBSCRIPTION_START, Time.EpochTime(subscriptionStart));

                d.Add(KEY_LAST_CLAIM, Time.EpochTime(lastClaim));

                d.Add(KEY_DURATION, duration);

                d.Add(KEY_BUCKS_AMOUNT, bucksAmount);

                d.Add(KEY_CLAIMED_DAYS, claimedDays);

                return d;
            }

            public bool IsSubcriptionActive()
            {
                var difference = Time.Now() - subscriptionStart;
                double day = difference.TotalDays;
                return ((day <= duration) && (day > 0)) ? true : false;
            }
        }

        public class ShipData
        {

            public ShipData()
            {
                currentShipSkin = ShipId.Default;
                unlockedShipSkins = new HashSet<ShipId>();
                unlockedShipSkins.Add(ShipId.Default);
            }

            public const string SHIP_SKIN_KEY = "shipSkin";
            public const string UNLOCKED_SHIPS_KEY = "unlockedShips";
            public ShipId currentShipSkin { get; set; }

            public HashSet<ShipId> unlockedShipSkins { get; set; }

            public void Update(JSONNode data)
            {
                if (data == null) return;
                currentShipSkin = EnumUtils.ParseEnum<ShipId>(data.GetString(SHIP_SKIN_KEY, ShipId.Default.ToString()));
                unlockedShipSkins = new HashSet<ShipId> { ShipId.Default };

                JSONArray shipData = data.GetCollection(UNLOCKED_SHIPS_KEY);
                if (shipData != null)
                {
                    foreach (JSONNode ship in shipData)
                    {
                        var shipId = EnumUtils.ParseEnum<ShipId>(ship.AsString());
                        if (shipId != ShipId.Default)
                        {
                            unlockedShipSkins.Add(shipId);
                        }
                    }
                }
            }

            public JSONNode Export()
            {
                JSONNode d = JSON.Factory.CreateObjectAsNode();

                d.Add(SHIP_SKIN_KEY, currentShipSkin.ToString());
                d.Add(UNLOCKED_SHIPS_KEY, new List<ShipId>(unlockedShipSkins));

                return d;
            }
        }

        public const string COLLECTIONS_DATA_KEY = "collections";
        public const string SHIP_DATA_KEY = "ship";
        public CollectionsData collectionsData { get; private set; }
        public ShipData shipData { get; private set; }

        public class CollectionsData
        {
            public const string IS_EVENT_PERIOD_KEY = "isEventPeriod";
            public const string PERIOD_START_KEY = "periodStart";
            public const string ROUNDS_PLAYED_IN_PERIOD = "roundsPlayedInPeriod";
            public const string UNLOCKED_CARDS_KEY = "unlockedCards";
            public const string CARDS_TO_CLAIM_KEY = "cardsToClaim";
            public const string REWARD_EXTRA_LIVES_KEY = "rewardExtraLives";
            public const string REWARD_BAR_EXTENSION_KEY = "rewardBarExtension";
            public const string REWARD_EXTRA_CARD_KEY = "rewardExtraCard";

            public CollectionsData()
            {
                unlockedCards = new Dictionary<string, int>();
                cardsToClaim = new List<string>();
                periodStart = DateTime.MinValue;
                hasRewardBarExtension = false;
            }

            public bool isEventPeriod { get; set; }

            public DateTime periodStart { get; set; }

            public int roundsPlayedInPeriod { get; set; }

            public Dictionary<string, int> unlockedCards { get; set; }

            public List<string> cardsToClaim { get; set; }

            public int rewardExtraLives { get; set; }

            public bool hasRewardBarExtension { get; set; }

            public int rewardExtraCard { get; set; }

            public void Update(JSONNode data)
            {
                if (data != null)
                {
                    isEventPeriod = data.GetBoolean(IS_EVENT_PERIOD_KEY);
                    periodStart = Time.FromEpochTime(data.GetInt(PERIOD_START_KEY));
                    roundsPlayedInPeriod = data.GetInt(ROUNDS_PLAYED_IN_PERIOD);
                    
                    unlockedCards = new Dictionary<string, int>();
                    JSONObject unlockedCardsData = data.GetDictionary(UNLOCKED_CARDS_KEY);
                    if(unlockedCardsData != null)
                    {
                        foreach (var cardCountPair in unlockedCardsData)
                        {
                            unlockedCards[cardCountPair.Key] = cardCountPair.Value.AsInt();
                        }
                    }

                    cardsToClaim = new List<string>();
                    JSONArray cardsToClaimData = data.GetCollection(CARDS_TO_CLAIM_KEY);
                    if (cardsToClaimData != null)
                    {
                        foreach (JSONNode cardData in cardsToClaimData)
                            cardsToClaim.Add(cardData.AsString());
                    }

                    rewardExtraLives = data.GetInt(REWARD_EXTRA_LIVES_KEY);

                    hasRewardBarExtension = data.GetBoolean(REWARD_BAR_EXTENSION_KEY);
                    rewardExtraCard = data.GetInt(REWARD_EXTRA_CARD_KEY);
                }
            }

            public JSONNode Export()
            {
                JSONNode d = JSON.Factory.CreateObjectAsNode();

                d.Add(IS_EVENT_PERIOD_KEY, isEventPeriod);
                d.Add(PERIOD_START_KEY, Time.EpochTime(periodStart));
                d.Add(ROUNDS_PLAYED_IN_PERIOD, roundsPlayedInPeriod);
                d.Add(UNLOCKED_CARDS_KEY, unlockedCards);
                d.Add(CARDS_TO_CLAIM_KEY, cardsToClaim);
                d.Add(REWARD_EXTRA_LIVES_KEY, rewardExtraLives);

                d.Add(REWARD_BAR_EXTENSION_KEY, hasRewardBarExtension);
                d.Add (REWARD_EXTRA_CARD_KEY, rewardExtraCard);

                return d;
            }

            public void AddUnlockedCard(string id)
            {
                if (unlockedCards.ContainsKey(id))
                    unlockedCards[id]++;
                else unlockedCards.Add(id, 1);
            }

            public void RemoveUnlockedCard(string id)
            {
                if (unlockedCards.ContainsKey(id))
                    unlockedCards[id]--;
            }

            public int GetCardCount(string id)
            {
                return unlockedCards.ContainsKey(id) ? unlockedCards[id] : 0;
            }
        }

        public void ResetProgressData()
        {
            nextLifeAt = 0;

            nextAdSpinAt = 0;

            diamondWheelRewardIndex = 0;

            numberOfDiamondSpins = 0;

            numberOfAdSpins = 0;

            diamondJackpotRewardIndex = -1;

            adSpinJackpotRewardIndex = -1;

            hasUsedAdSpin = false;

            hasUsedCashSpin = false;

            unlimitedLivesEnd = 0;

            unlimitedBoostActive = new Dictionary<BoostType, bool>();

            unlimitedBoostEndTimes = new Dictionary<BoostType, int>();

            unlimitedBoostPreviousTimes = new Dictionary<BoostType, int>();

            unlimitedLivesLast = 0;


            // lives
            lastMatchAt = 0;
            _lives = 5;

            didStartLevel = false;

            ratedVersion = String.Empty;
            showRateUsScreen = true;
            askToRateUsAfterLevel = 0;

            levelStars = new List<List<int>>();

            shouldShowPostLevelWindows = true;

            progressMarkers.Reset();

            starterPackUnlockTime = 0;
            hasBoughtStarterPack = false;

            offerHistory.Clear();
            offerPackageId = null;

            cardOffers = new CardOffers();
            activatedDeepLinks.Clear();

            showedFacebookLoginPopupAmount = 0;
            askToFacebookLoginAfterLevel = 0;
            Reset();
        }

        public void UpdateLocal(JSONNode data)
        {
            // update network data
            UpdateNetwork(data);

            // the values of the local data are updated with their actual values
            currency = data.GetInt(CURRENCY_KEY, 0);
            didStartLevel = data.GetBoolean(DID_START_LEVEL_KEY, didStartLevel);
            lives = Math.Max(0, data.GetInt(LIVES_KEY, 0));
            nextLifeAt = data.GetInt(NEXT_LIFE_AT_KEY, 0);
            nextAdSpinAt = data.GetInt(NEXT_ADSPIN_AT_KEY, 0);
            diamondWheelRewardIndex = data.GetInt(DIAMOND_WHEEL_PRIZE_INDEX_KEY, 0);
            numberOfDiamondSpins = data.GetInt(NUMBER_OF_DIAMOND_SPINS_KEY, 0);
            numberOfAdSpins = data.GetInt(NUMBER_OF_AD_SPINS_KEY, 0);
            diamondJackpotRewardIndex = data.GetInt(DIAMOND_WHEEL_JACKPOT_REWARD_KEY, 0);
            adSpinJackpotRewardIndex = data.GetInt(AD_WHEEL_JACKPOT_REWARD_KEY, 0);
            hasUsedAdSpin = data.GetBoolean(HAS_USED_ADSPIN_KEY, false);
            hasUsedCashSpin = data.GetBoolean(HAS_USED_CASHSPIN_KEY, false);

            unlimitedLivesEnd = data.GetInt(UNLIMITED_LIVES_END_KEY, 0);

            unlimitedBoostEndTimes.Clear();
            foreach (var kv in data.GetDictionary(UNLIMITED_BOOST_END_KEY))
            {
                unlimitedBoostEndTimes[EnumUtils.ParseEnum<BoostType>(kv.Key)] = kv.Value.AsInt();
            }

            unlimitedBoostPreviousTimes.Clear();
            foreach (var kv in data.GetDictionary(UNLIMITED_BOOST_PREVIOUS_KEY))
            {
                unlimitedBoostPreviousTimes[EnumUtils.ParseEnum<BoostType>(kv.Key)] = kv.Value.AsInt();
            }

            unlimitedLivesLast = data.GetInt(UNLIMITED_LIVES_LAST_KEY, 0);

            lastMatchAt = data.GetInt(LAST_MATCH_AT_KEY, 0);

            hasReceivedInitialCurrency = data.GetBoolean(HAS_RECEIVED_INITIAL_CURRENCY_KEY);

            hasSound = data.GetBoolean(HAS_SOUND_KEY, false);

            hasMusic = data.GetBoolean(HAS_MUSIC_KEY, false);

            hasDownloadWIFIOnly = data.GetBoolean(HAS_DOWNLOAD_WIFI_ONLY, true);

            hasLowPowerMode = data.GetBoolean(HAS_LOW_POWER_MODE, hasLowPowerMode);

            hasFullLivesNotification = data.GetBoolean(HAS_FULL_LIVES_NOTIFICATION_KEY, false);

            hasReminderNotifications = data.GetBoolean(HAS_REMINDER_NOTIFICATIONS_KEY, false);

            hasNewLevelsAvailableNotification = data.GetBoolean(HAS_NEW_LEVELS_KEY, hasNewLevelsAvailableNotification);

            hasTwitcherNotifications = data.GetBoolean(HAS_TWITCHER_NOTIFICATIONS_KEY, hasTwitcherNotifications);


            // cascade history
            JSONArray cascadeData = data.GetCollection(CASCADE_HISTORY);
            cascadeHistory.Clear();
            foreach (JSONNode cascadeRound in cascadeData)
            {
                cascadeHistory.Add(cascadeRound.AsInt());
            }

            // moves history
            JSONArray movesData = data.GetCollection(MOVES_HISTORY);
            movesHistory.Clear();
            foreach (JSONNode movesRound in movesData)
            {
                movesHistory.Add(movesRound.AsInt());
            }

            // crash history
            JSONArray crashData = data.GetCollection(CRASH_HISTORY);
            crashHistory.Clear();
            foreach (JSONNode crashEntry in crashData)
            {
                crashHistory.Add(crashEntry.AsBoolean());
            }

            // boost data
            JSONNode boostsData = data.GetNode(BOOSTS_KEY);
            foreach (var key in boostsData.AsDictionary().Keys)
            {
                BoostData boostData = new BoostData();
                boostData.Update(boostsData.GetNode(key));
                BoostType boostType = EnumUtils.ParseEnum<BoostType>(key);
                _boosts[boostType] = boostData;
            }

            language = data.GetString(LANGUAGE_KEY, language);

            hasStoryEnabled = data.GetBoolean(HAS_STORY_ENABLED_KEY, hasStoryEnabled);

            ratedVersion = data.GetString(RATED_VERSION, ratedVersion);

            askToRateUsAfterLevel = data.GetInt(ASK_TO_RATE_US_AFTER_LEVEL, askToRateUsAfterLevel);

            showRateUsScreen = data.GetBoolean(SHOW_RATE_US_SCREEN, showRateUsScreen);

            eTag = data.GetString(E_TAG, eTag);

            starterPackUnlockTime = data.GetInt(STARTERPACK_UNLOCK_TIME, starterPackUnlockTime);

            hasBoughtStarterPack = data.GetBoolean(HAS_BOUGHT_STARTERPACK, hasBoughtStarterPack);

            events.Update(data.GetNode(EVENTS_KEY));
            cardOffers.Update(data.GetNode(CARD_OFFERS_KEY));

            offerHistory.Clear();
            foreach (var historyEntry in data.GetDictionary(OFFER_HISTORY_KEY))
            {
                offerHistory[historyEntry.Key] = historyEntry.Value.AsInt();
            }
            offerPackageId = data.GetString(OFFER_PACKAGE_ID_KEY);

            activatedDeepLinks.Clear();
            var deepLinkData = data.GetCollection(ACTIVATED_DEEPLINKS_KEY);
            if (deepLinkData != null)
            {
                foreach (JSONNode deepLink in deepLinkData)
                {
                    activatedDeepLinks.Add(deepLink.AsString());
                }
            }
#if USE_FACEBOOK_SHARING
            showedFacebookLoginPopupAmount = data.GetInt(SHOWED_FACEBOOK_LOGIN_AMOUNT_KEY, showedFacebookLoginPopupAmount);
#endif
#if USE_FACEBOOK_SHARING
            askToFacebookLoginAfterLevel = data.GetInt(ASK_TO_FACEBOOK_LOGIN_AFTER_LEVEL_KEY, askToFacebookLoginAfterLevel);
#endif
#if USE_FACEBOOK_SHARING
            recievedFacebookLoginReward = data.GetBoolean(RECIEVED_FACEBOOK_LOGIN_REWARD, recievedFacebookLoginReward);
#endif

            JSONNode dailyBucksNode = data.GetNode(DAILY_BUCKS_KEY);

            if (dailyBucksNode != null)
                dailyBucks.Update(dailyBucksNode);
        }

        void InitLevelStars(IList<JSONNode> stars)
        {
            levelStars.Clear();

            int i = -1;
            foreach (JSONNode worldData in stars)
            {
                levelStars.Add(new List<int>());
                ++i;

                foreach (JSONNode levelStarsData in worldData.AsCollection())
                {
                    int starCount = levelStarsData.AsInt();

                    levelStars[i].Add(starCount);
                }
            }
        }

        public JSONNode ExportLocal()
        {
            JSONNode d = ExportToNetwork();

            d.Add(DID_START_LEVEL_KEY, didStartLevel);
            d.Add(LIVES_KEY, lives);
            d.Add(NEXT_LIFE_AT_KEY, nextLifeAt);
            d.Add(NEXT_ADSPIN_AT_KEY, nextAdSpinAt);
            d.Add(DIAMOND_WHEEL_PRIZE_INDEX_KEY, diamondWheelRewardIndex);
            d.Add(NUMBER_OF_DIAMOND_SPINS_KEY, numberOfDiamondSpins);
            d.Add(NUMBER_OF_AD_SPINS_KEY, numberOfAdSpins);
            d.Add(DIAMOND_WHEEL_JACKPOT_REWARD_KEY, diamondJackpotRewardIndex);
            d.Add(AD_WHEEL_JACKPOT_REWARD_KEY, adSpinJackpotRewardIndex);
            d.Add(HAS_USED_ADSPIN_KEY, hasUsedAdSpin);
            d.Add(HAS_USED_CASHSPIN_KEY, hasUsedCashSpin);
            d.Add(UNLIMITED_LIVES_END_KEY, unlimitedLivesEnd);
            d.Add(UNLIMITED_BOOST_END_KEY, unlimitedBoostEndTimes);
            d.Add(UNLIMITED_BOOST_PREVIOUS_KEY, unlimitedBoostPreviousTimes);
            d.Add(UNLIMITED_LIVES_LAST_KEY, unlimitedLivesLast);


            d.Add(LAST_MATCH_AT_KEY, lastMatchAt);

            // boolean data
            d.Add(HAS_RECEIVED_INITIAL_CURRENCY_KEY, hasReceivedInitialCurrency);
            d.Add(HAS_MUSIC_KEY, hasMusic);
            d.Add(HAS_SOUND_KEY, hasSound);
            d.Add(HAS_DOWNLOAD_WIFI_ONLY, hasDownloadWIFIOnly);
            d.Add(HAS_LOW_POWER_MODE, hasLowPowerMode);

            d.Add(HAS_REMINDER_NOTIFICATIONS_KEY, hasReminderNotifications);
            d.Add(HAS_FULL_LIVES_NOTIFICATION_KEY, hasFullLivesNotification);
            d.Add(HAS_NEW_LEVELS_KEY, hasNewLevelsAvailableNotification);
            d.Add(HAS_TWITCHER_NOTIFICATIONS_KEY, hasTwitcherNotifications);

            // cascade history
            d.Add(CASCADE_HISTORY, cascadeHistory);

            // move history
            d.Add(MOVES_HISTORY, movesHistory);

            // crash history
            d.Add(CRASH_HISTORY, crashHistory);

            // rate us
            d.Add(RATED_VERSION, ratedVersion);

            // ask to rate
            d.Add(ASK_TO_RATE_US_AFTER_LEVEL, askToRateUsAfterLevel);

            // rate us toggle
            d.Add(SHOW_RATE_US_SCREEN, showRateUsScreen);

            // FILL starterpack
            d.Add(STARTERPACK_UNLOCK_TIME, starterPackUnlockTime);

            // HAS_BOUGHT_STARTERPACK
            d.Add(HAS_BOUGHT_STARTERPACK, hasBoughtStarterPack);

            // boosts
            var boostsData = new Dictionary<string, IDictionary<string, int>>();
            foreach (var boostTypeDataPair in _boosts)
            {
                boostsData[boostTypeDataPair.Key.ToString()] = boostTypeDataPair.Value.Export();
            }
            d.Add(BOOSTS_KEY, boostsData);

            // lan
            d.Add(LANGUAGE_KEY, language);

            // Has Story
            d.Add(HAS_STORY_ENABLED_KEY, hasStoryEnabled);

            // Etag
            d.Add(E_TAG, eTag);

            // events
            d.Add(EVENTS_KEY, events.Export());

            d.Add(CARD_OFFERS_KEY, cardOffers.Export());

            d.Add(OFFER_HISTORY_KEY, offerHistory);
            d.Add(OFFER_PACKAGE_ID_KEY, offerPackageId);

            d.Add(ACTIVATED_DEEPLINKS_KEY, activatedDeepLinks);
#if USE_FACEBOOK_SHARING

            d.Add(SHOWED_FACEBOOK_LOGIN_AMOUNT_KEY, showedFacebookLoginPopupAmount);
#endif
#if USE_FACEBOOK_SHARING

            d.Add(ASK_TO_FACEBOOK_LOGIN_AFTER_LEVEL_KEY, askToFacebookLoginAfterLevel);
#endif
#if USE_FACEBOOK_SHARING

            d.Add(RECIEVED_FACEBOOK_LOGIN_REWARD, recievedFacebookLoginReward);
#endif

            d.Add(DAILY_BUCKS_KEY, dailyBucks.Export());

            return d;
        }

        public void AddCascadeToHistory(int cascadeAmount)
        {
            while (cascadeHistory.Count >= CASCADE_HISTORY_LENGTH)
            {
                cascadeHistory.RemoveAt(0);
            }

            cascadeHistory.Add(cascadeAmount);
        }

        public void AddMovesToHistory(int moveAmount)
        {
            while (movesHistory.Count >= CASCADE_HISTORY_LENGTH)
            {
                movesHistory.RemoveAt(0);
            }

            movesHistory.Add(moveAmount);
        }

        bool IUser.isMaxLevelNew
        {   
            get { return isMaxLevelNew; }
            set { isMaxLevelNew = value; }
        }

        public bool HasUnlockedWorld(int worldIndex)
        {
            return worldIndex <= highestWorldIndex || (worldIndex == highestWorldIndex + 1 && highestLevelIndex == LevelDataProvider.LevelCountForWorld(highestWorldIndex) - 1);
        }

        public bool SetStars(int worldIndex, int levelIndex, int stars)
        {
            EnsureStarEntry(worldIndex, levelIndex);

            var currentStars = GetStars(worldIndex, levelIndex);

            isStarsNew = stars > currentStars;

            if (isStarsNew)
            {
                levelStars[worldIndex][levelIndex] = stars;
            }

            return isStarsNew;
        }

        void EnsureStarEntry(int worldIndex, int levelIndex, int defaultValue = 0)
        {
            EnsureWorldEntry(worldIndex, levelStars);
            EnsureLevelEntry(levelIndex, levelStars[worldIndex], defaultValue);
        }

        public int GetStars(int worldIndex, int levelIndex)
        {
            return worldIndex < levelStars.Count && levelIndex < levelStars[worldIndex].Count ? levelStars[worldIndex][levelIndex] : 0;
        }

        public BoostData GetBoostData(BoostType boostType)
        {
            BoostData data;
            if (!_boosts.TryGetValue(boostType, out data))
            {
                data = new BoostData();
                _boosts.Add(boostType, data);
            }

            return data;
        }

        public List<int> GetStarsForWorld(int index)
        {
            EnsureWorldEntry(index, levelStars);
            return levelStars[index];
        }

        public int GetTotalStarsForWorld(int worldIndex)
        {
            var starsForWorld = GetStarsForWorld(worldIndex);

            int totalStars = 0;
            foreach (var stars in starsForWorld)
            {
                totalStars += stars;
            }

            return totalStars;
        }

        public int GetMaxStarsForWorld(int worldIndex)
        {
            switch (worldIndex)
            {
                case 0: // old tutorial
                    return 3 * 6;
                case 1: // tutorial four boosters
                    return 3 * 19;
                default:
                    if (worldIndex < 13)
                    {
                        return 3 * 25;
                    }
                    else // last world has extra 25 levels
                    {
                        return 3 * 50;
                    }
            }
        }

        public bool HasMasteredWorld(int worldIndex)
        {
            return GetTotalStarsForWorld(worldIndex) >= GetMaxStarsForWorld(worldIndex);
        }

        public override JSONNode ExportToNetwork()
        {
            var net = base.ExportToNetwork();

            net.Add(LEVEL_STARS_KEY, levelStars);

            net.Add(CURRENCY_KEY, currency);

            progressMarkers.Export(net);

            var collectionData = collectionsData.Export();
            net.Add(COLLECTIONS_DATA_KEY, collectionData);

            var shipNode = shipData.Export();
            net.Add(SHIP_DATA_KEY, shipNode);

            return net;
        }

        public override JSONNode UpdateNetwork(JSONNode data)
        {
            data = base.UpdateNetwork(data);

            if (data.HasKey(LEVEL_STARS_KEY))
            {
                InitLevelStars(data.GetCollection(LEVEL_STARS_KEY));
            }

            progressMarkers.Update(data);

            JSONNode collectionData = data.GetDictionary(COLLECTIONS_DATA_KEY);
            if(collectionData != null)
            {
                collectionsData.Update(collectionData);
            }

            JSONNode shipNode = data.GetDictionary(SHIP_DATA_KEY);
            if (shipData != null)
            {
                shipData.Update(shipNode);
            }

            return data;
        }


        public void AddCrashHistoryEntry(bool hasCrashed)
        {
            crashHistory.Add(hasCrashed);

            while (crashHistory.Count > settings.crashFreeSessionsNeededForRateUs)
            {
                crashHistory.RemoveAt(0);
            }
        }

        public bool HasCrashedRecently()
        {
            foreach (bool hasCrashed in crashHistory)
            {
                if (hasCrashed)
                {
                    return true;
                }
            }

            return false;
        }

        public int GetUnlimitedLivesTimeRemaining()
        {
            return unlimitedLivesEnd - Time.EpochTime();
        }

        public bool IsUnlimitedLivesActive()
        {
            return GetUnlimitedLivesTimeRemaining() > 0;
        }
    }
}
