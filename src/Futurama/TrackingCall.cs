/*
 * Carries the data for one analytics tracking event: event ID and funnel fields, level and match
 * results, move and combo counts, boost and item dictionaries, and nested payloads for app state,
 * comics, collections, ads, payment steps and social login. Stats turns a list of integer samples
 * into min, max, mean, median and total. SocialLoginData converts identity-service enums into its
 * own enums.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Foundation.Json;
using Alsanor.Futurama.I18n;
using Alsanor.Services.Identity;
using Alsanor.UnityFramework;

namespace Alsanor.Futurama
{

    public class TrackingCall
    {
        /// <summary>
        /// App-wide state attached to a tracking event; its constructor makes sure maxWorldLevel is
        /// not null at creation.
        /// </summary>
        public class AppTrackingData
        {
            public int configVersion { get; set; }

            public int lives { get; set; }
            public int currency { get; set; }
            public int reader { get; set; }

            public string language { get; set; }

            public int maxLevel { get; set; }
            public WorldLevelPair maxWorldLevel { get; set; }
            public string maxLevelName { get; set; }
            public string reason { get; set; }

            public float adaptiveDifficultyGlobalModifier { get; set; }
            public float adaptiveDifficultyLevelModifier { get; set; }
            public float collectionProgress { get; set; }
            public AppTrackingData()
            {
                maxWorldLevel = new WorldLevelPair();
            }
        }

        public class ComicTackingData
        {
            /// <summary>
            /// The members carry explicit values 101 to 104, so reordering or inserting members
            /// does not change their numbers.
            /// </summary>
            public enum ComicTrackId
            {
                Start = 101,
                Skip = 102,
                End = 103,
                Share = 104,
            }

            public ComicTrackId trackId { get; set; }
            public WorldLevelPair position { get; set; }
            /// <summary>
            /// No list is created here, so shortenedSteps and the other properties stay at their
            /// defaults until set.
            /// </summary>
            public List<int> shortenedSteps { get; set; }
            public float animationDuration { get; set; }
            public float watchDuration { get; set; }
            public float stepCount { get; set; }
            public UIState.Comic.Source source { get; set; }

            public ComicTackingData()
            {
            }
        }

        public class CollectionsData
        {
            /// <summary>
            /// The constructor does not create this dictionary, so it is null until a caller
            /// assigns one.
            /// </summary>
            public Dictionary<string, object> data { get; set; }
            public bool completedCollection { get; set; }
            public bool claimCollection { get; set; }

            public CollectionsData()
            {
            }
        }

        public class AdData
        {
            public enum AdTypeId
            {
                Video,
                Interstitial
            }

            /// mirroring Alsanor.Services.Rewards.ViewingResult
            public enum UserEventId
            {
                Start,
                End,
                Cancel,
                Error,
                ViewCapReached,
                NoInventory
            }

            public int currentAdDurationSeconds { get; set; }
            public int timeSinceLastImpression { get; set; }

            public int amountViewsRemaining { get; set; }
            public int amountViewsMaxPerDay { get; set; }

            public string provider { get; set; }
            public UserEventId userEvent { get; set; }
            public RewardId rewardType { get; set; }
            public int rewardAmount { get; set; }
            public string origin { get; set; }
            public AdTypeId adType { get; set; }
            
            public AdData()
            {
                // Starts as RewardId.None, so an ad event without a reward reports None unless a
                // reward type is set.
                rewardType = RewardId.None;
            }
        }

        public class PaymentFunnelData
        {
            public string errorCode { get; set; }
            public string errorMessage { get; set; }
            public string orderId { get; set; }
            public string step { get; set; }

            public string stepData { get; set; }


            public PaymentFunnelData()
            {
            }
        }

        public class SocialLoginData
        {
            /// <summary>
            /// None is also what ConflictTypeToConflictTypeId returns for any unlisted
            /// ConflictType.
            /// </summary>
            public enum ConflictTypeId
            {
                None,
                OldIdStateVsNewId,
                OldIdStateVsNewIdState,
                OldStateVsNewIdState
            }

            /// <summary>
            /// None is what IdentyResultToResultId returns for any IdentityResult value it does not
            /// list.
            /// </summary>
            public enum ResultId
            {
                None,
                NoPrimaryIdentity,
                IdentityUnverified,
                IdentityVerified,
                IdentityChanged,
                IdentityChangedToNew,
                IdentityChangedFromNone
            }

            public ConflictTypeId conflictType { get; set; }
            public ResultId result { get; set; }
            public string oldSocialId { get; set; }
            public string oldSbsId { get; set; }

            /// <summary>
            /// Maps each identity-service result onto the ResultId of the same name. Both
            /// IdentityVerified and IdentityVerifiedFirstTime become IdentityVerified, and any
            /// unlisted value becomes None.
            /// </summary>
            public static ResultId IdentyResultToResultId(IdentityResult result)
            {
                switch (result)
                {
                    case IdentityResult.NoPrimaryIdentity:
                        return ResultId.NoPrimaryIdentity;
                    case IdentityResult.IdentityUnverified:
                        return ResultId.IdentityUnverified;
                    case IdentityResult.IdentityVerified:
                    case IdentityResult.IdentityVerifiedFirstTime:
                        return ResultId.IdentityVerified;
                    case IdentityResult.IdentityChanged:
                        return ResultId.IdentityChanged;
                    case IdentityResult.IdentityChangedToNew:
                        return ResultId.IdentityChangedToNew;
                    case IdentityResult.IdentityChangedFromNone:
                        return ResultId.IdentityChangedFromNone;
                    default:
                        return ResultId.None;
                }
            }

            /// <summary>
            /// Maps the three listed ConflictType values onto the ConflictTypeId members of the
            /// same name; any other value becomes None.
            /// </summary>
            public static ConflictTypeId ConflictTypeToConflictTypeId(ConflictType conflictType)
            {
                switch (conflictType)
                {
                    case global::Alsanor.Services.Identity.ConflictType.OldIdStateVsNewIdState:
                        return ConflictTypeId.OldIdStateVsNewIdState;
                    case ConflictType.OldIdStateVsNewId:
                        return ConflictTypeId.OldIdStateVsNewId;
                    case ConflictType.OldStateVsNewIdState:
                        return ConflictTypeId.OldStateVsNewIdState;
                    default:
                        return ConflictTypeId.None;
                }
            }
        }

        /// <summary>
        /// Integer summary of a list of samples: minimum, maximum, integer mean, median and total.
        /// </summary>
        public class Stats
        {
            public int min;
            public int max;
            public int mean;
            public int median;
            public int total;

            /// <summary>
            /// An empty list leaves every field at 0, and a null list throws when Count is read.
            /// </summary>
            public Stats(List<int> data)
            {
                if (data.Count > 0)
                {
                    min = int.MaxValue;
                    // Sorts the caller's list in place, so the caller sees it reordered after
                    // construction.
                    data.Sort();
                    // For even counts this takes the lower middle: [1, 2, 3, 4] uses index 1 and
                    // gives 2, while [5, 1, 3] sorts to [1, 3, 5] and gives 3.
                    median = data[(data.Count - 1) / 2];
                    for (var i = 0; i < data.Count; i++)
                    {
                        var v = data[i];
                        total += v;
                        min = System.Math.Min(min, v);
                        max = System.Math.Max(max, v);
                    }

                    // Integer division truncates, so samples 1, 2, 3, 4 total 10 and give a mean
                    // of 2.
                    mean = total / data.Count;
                }
            }
        }


        /// <summary>
        /// Event identifier and funnel fields; funnelName starts empty rather than null.
        /// </summary>
        public TrackingCallId id { get; set; }
        public int funnelId { get; set; }
        public string funnelName { get; set; }

        public AppTrackingData appTracking { get; set; }

        public ComicTackingData comicTrackingData { get; set; }

        public CollectionsData collectionsTrackingData { get; set; }

        public AdData adData { get; set; }

        public PaymentFunnelData paymentFunnelData { get; set; }

        public SocialLoginData socialLoginData { get; set; }

        /// <summary>
        /// Level and match fields for the tracked round. They start at their defaults, with
        /// currentWorldLevel null, except currentLevelName, which starts empty.
        /// </summary>
        public int currentLevel { get; set; }
        public WorldLevelPair currentWorldLevel { get; set; }
        public string currentLevelName { get; set; }
        public int moves { get; set; }
        public int score { get; set; }
        public int maxMoves { get; set; }
        public LastRoundStatistics.Result result { get; set; }
        public int companionUsed { get; set; }

        public int objectiveItemsRequired { get; set; }
        public int objectiveItemsCollected { get; set; }

        public int bulletsCreated { get; set; }
        public int bombsCreated { get; set; }
        public int rainbowsCreated { get; set; }
        public int supersMerged { get; set; }

        public int movesCompanionCharged { get; set; }
        public int averageAmountMovesBeforeCompanion { get; set; }
        public int possibleAmountCompanionCharges { get; set; }
        public int amountReshuffles { get; set; }

        /// <summary>
        /// Null until assigned, since the constructor creates neither Stats instance.
        /// </summary>
        public Stats cascadesStats { get; set; }

        public Stats possibleMovesStats { get; set; }
        //items are serialized as itemName = amount
        public IDictionary<string, int> itemsBought { get; set; }
        /// <summary>
        /// Counts per boost type; after construction both boost dictionaries are empty rather than
        /// null.
        /// </summary>
        public IDictionary<BoostType, int> boostsUsed { get; set; }
        public IDictionary<BoostType, int> purchasedBoostsUsed { get; set; }

        /// <summary>
        /// Stays null unless a currency transaction is attached.
        /// </summary>
        public TrackCurrencyTransaction.TransactionData transactionData { get; set; }

        public int stars { get; set; }

        /// <summary>
        /// Sets empty strings and empty dictionaries so callers can add entries without null
        /// checks. The comic, collections, ad, payment and social-login payloads are left null.
        /// </summary>
        public TrackingCall()
        {
            funnelName = string.Empty;
            currentLevelName = string.Empty;
            transactionData = null;

            itemsBought = new Dictionary<string, int>();
            boostsUsed = new Dictionary<BoostType, int>();
            purchasedBoostsUsed = new Dictionary<BoostType, int>();

            // The initializer runs after AppTrackingData's constructor, so the new instance has a
            // non-null maxWorldLevel as well as an empty maxLevelName.
            appTracking = new AppTrackingData
            {
                maxLevelName = string.Empty,
            };
        }

    }
}
