/*
 * Holds the UI's screen-to-screen state as one long-lived object that owns one instance of each
 * nested sub-state class. The constructor creates every instance, and the setters are private, so
 * callers can change the contents of a sub-state but never replace it, and any reference to one
 * stays the live object. The nested classes are mutable bags of flags, callbacks, enums and
 * indices that one screen writes and another reads later. Some offer Reset methods that restore
 * their own defaults. Two static helpers turn referrer enums into tracking strings.
 */
using UnityEngine;
using System;

namespace Alsanor.Futurama{

    using LevelDesignDomain;
    using System.Collections.Generic;
    using Alsanor.Services.Identity;

    public class UIState : IUIState {

		/// <summary>
		/// Each sub-state is created here and only here, so values written by one screen persist
		/// until some caller overwrites them or calls that sub-state's Reset.
		/// </summary>
		public UIState(){
			boostPurchase = new BoostPurchase();
			addLives = new AddLives();
			addCurrency = new AddCurrency();
            identityConflict = new IdentityConflict();
			livesAdded = new LivesAdded();
			contentMissing = new ContentMissing();
			boostGift = new BoostGift();
			boostUnlocked = new BoostUnlocked();
			comic = new Comic();
			modal = new Modal();
            worldMap = new WorldMap();
            boostInfo = new BoostInfo();
            storyBook = new StoryBook();
            twitcher = new Twitcher();
            lost = new Lost();
            sidebar = new Sidebar();
            starterPack = new StarterPack();
            collections = new Collections();
            adSpin = new AdSpin();
            dailyBucks = new DialyBucks();
		}

		/// <summary>
		/// Every sub-state property below has the same shape: a public getter with a private
		/// setter, backed by the instance made in the constructor.
		/// </summary>
		public BoostPurchase boostPurchase {
			get;
			private set;
		}
        
		public AddLives addLives {
			get;
			private set;
		}
		
		public AddCurrency addCurrency  {
			get;
			private set;
		}

        public IdentityConflict identityConflict  {
            get;
            private set;
        }

		public LivesAdded livesAdded {
			get;
			private set;
		}
		
		
		public ContentMissing contentMissing {
			get;
			private set;
		}
		
		
		public BoostGift boostGift {
			get;
			private set;
		}
		
		
		public BoostUnlocked boostUnlocked {
			get;
			private set;
		}
		
		
		public Comic comic {
			get;
			private set;
		}
		
		public Modal modal {
			get;
			private set;
		}

        public WorldMap worldMap {
            get;
            private set;
        }

        public BoostInfo boostInfo {
            get;
            private set;
        }

        public StoryBook storyBook {
            get;
            private set;
        }

        public Twitcher twitcher {
            get;
            private set;
        }

        public Lost lost {
            get;
            private set;
        }

        public Sidebar sidebar {
            get;
            private set;
        }

        public StarterPack starterPack {
            get;
            private set;
        }

		public Collections collections {
			get;
			private set;
		}

        public AdSpin adSpin {
            get;
            private set;
        }

        public DialyBucks dailyBucks {
            get;
            private set;
        }

        #region "Sub-classes"
        
        /// <summary>
        /// sessionSpinCount starts at 0, and no method in this class resets it, so it keeps
        /// counting for as long as this UIState instance lives.
        /// </summary>
        public class AdSpin {
            public AdSpin() { }
            public int sessionSpinCount { get; set; }
        }

		public class AddCurrency {
			public AddCurrency() {}
			
            public int amountCurrencyRequired { get; set; }
			
			public System.Action<bool> onPurchaseFinished { get; set; }

            public System.Action onClose { get; set; }
			
			/// <summary>
			/// Clears the amount and both callbacks, so a later popup reusing this object cannot
			/// invoke handlers left over from an earlier purchase.
			/// </summary>
			public void Reset(){
                amountCurrencyRequired = 0;
				onPurchaseFinished = null;
                onClose = null;
			}
		}

		public class AddLives {
            public enum Referrer {
                WorldMap,
                StartOfRound
            }

            /// <summary>
            /// Maps a referrer to a short tracking code, so StartOfRound gives "sor". Any value
            /// outside the two named cases, such as an integer cast to Referrer, gives an empty
            /// string.
            /// </summary>
            public static string ReferrerToTrackingString(Referrer referrer) {
                switch (referrer) {
                    case Referrer.WorldMap:
                        return "map";
                    case Referrer.StartOfRound:
                        return "sor";
                    default:
                        return string.Empty;
                }

            }
            public AddLives() { }

			public System.Action callback {
				get;
				set;
			}

            public Referrer referrer { get; set; }
		}
		
		public class BoostGift {
			public BoostGift() {}
			
			public BoostConfig boostConfig {
				get;
				set;
			}
		}

        public class BoostInfo {
            public BoostInfo() { }

            public BoostType boostType {
                get;
                set;
            }
        }
		
		public class BoostPurchase {
			public BoostPurchase() {}

			public BoostType boostType {
				get;
				set;
			}
			
			public BoostConfig.Package package {
				get;
				set;
			}
		}

		public class BoostUnlocked {
			public BoostUnlocked() {}
			public System.Action onContinue {
				get;
				set;
			}
		}

        #region Collections
		public class Collections {

			/// <summary>
			/// Sentinel meaning no overview scroll index is stored. The constructor assigns it
			/// because an int would otherwise start at 0, which reads as a real index.
			/// </summary>
			public const int COLLECTION_OVERVIEW_SCROLL_INDEX_NONE = -1;

            public enum CardClaimStatus
            {
                None,
                Opening,
                Claiming
            }

            public enum Referral{
                None,
                Map,
                CardShop,
                Won,
                Lost,
                ShipSelector
            }

            /// <summary>
            /// The list is created up front so ClearCardClaimState and callers can add to it or
            /// clear it without a null check.
            /// </summary>
            public Collections() {
                cardsToClaimNext = new List<string>();
                collectionOverviewScrollPositionIndex = COLLECTION_OVERVIEW_SCROLL_INDEX_NONE;
            }

            public bool animateProgress {
                get;
                set;
            }

            public string claimRewardCollectionId {
                get;
                set;
            }

            public string cardToShow {
                get;
                set;
            }

            public CardPack purchasedCardPack {
                get;
                set;
            }

            public Referral referralCollections {
                get;
                set;
            }

            public Referral referralClaimCard {
                get;
                set;
            }

			public float collectionOverviewScrollPosition {
				get;
				set;
			}

			public int collectionOverviewScrollPositionIndex {
				get;
				set;
			}

            public List<string> cardsToClaimNext{
                get; set;
            }

            public CardClaimStatus cardClaimStatus{
                get; set;
            }

            /// <summary>
            /// Resets the pending card list and the claim status together. The list is cleared in
            /// place, so anyone holding the same list reference also sees it empty.
            /// </summary>
            public void ClearCardClaimState(){
                cardsToClaimNext.Clear();
                cardClaimStatus = CardClaimStatus.None;
            }

            /// <summary>
            /// Won and Lost both report "eor_screen". None and any unmapped value return an empty
            /// string.
            /// </summary>
            public static string ReferralToTrackingString(Referral referral){
                switch(referral){
                    case Referral.Map:
                        return "Map";
                    case Referral.CardShop:
                        return "Shop";
                    case Referral.Won:
                    case Referral.Lost:
                        return "eor_screen";
                    case Referral.ShipSelector:
                        return "Ships";
                    default:
                        return string.Empty;
                }

            }
		}
        #endregion
		
		public class Comic {
			
            public enum Source {
                None,
                Storybook,
                Game,
                Unknown
            }

			/// <summary>
			/// cleanup starts true here and is set back to true by Reset, so true is its resting
			/// value.
			/// </summary>
			public Comic() {
				cleanup = true;
			}
			
			public Alsanor.Solvovio.Comic comicData {
				get;
				set;
			}
			
			public System.Action callback {
				get;
				set;
			}
			
			public bool cleanup {
				get;
				set;
			}

            /// <summary>
            /// Source that opens the comic.
            /// Used to track.
            /// </summary>
            public Source source {
                get;
                set;
            }

            public int worldIndex {
                get;
                set;
            }

            /// <summary>
            /// Restores defaults, but worldIndex becomes -1 while the constructor leaves it at 0. A
            /// freshly built Comic and a reset one therefore differ in worldIndex.
            /// </summary>
            public void Reset() {
                comicData = null;
                callback = null;
                cleanup = true;
                source = Source.None;
                worldIndex = -1;
            }

		}
		
		/// <summary>
		/// Unlike its siblings, this class uses public fields rather than properties and has no
		/// constructor. The fields start at 0, false, the enum's zero value and null until a caller
		/// fills them.
		/// </summary>
		public class ContentMissing {
			public int globalLevelIndex;
			public bool onlyCheckRequiredContent;
			public ShouldShowContentMissing.ContentMissingPrompt contentMissingPrompt;
			public System.Action onDownloadFinished;
		}

        public class DialyBucks {
            /// <summary>
            /// Setting shouldShowClaimPopup to false matches the bool default. The other two flags
            /// are left at false implicitly.
            /// </summary>
            public DialyBucks() {
                shouldShowClaimPopup = false;
            }

            public bool shouldShowClaimPopup {
                get;
                set;
            }

            public bool shouldShowStarterPackOnClose {
                get;
                set;
            }

            public bool shouldContinueOnClose {
                get;
                set;
            }

        }

        public class IdentityConflict {
            /// <summary>
            /// The resolve popup flag starts false. The conflict object stays null until a caller
            /// assigns it.
            /// </summary>
            public IdentityConflict() {
                shouldShowResolvePopup = false;
            }

            public bool shouldShowResolvePopup {
                get;
                set;
            }
              
            /// <summary>
            /// The property's type shares its name with this enclosing class, so the fully
            /// qualified service type is written out to refer to the outer one.
            /// </summary>
            public Alsanor.Services.Identity.IdentityConflict identityConflict {
                get;
                set;
            }
        }

        public class LivesAdded {
			public LivesAdded() {}
			
			public System.Action callback {
				get;
				set;
			}
			
		}

        public class Lost {
            public Lost() {}

            public LossReasonId lossReason {
                get;
                set;
            }
        }

		public class Modal {
			public Modal() {}
			
			public Alsanor.Solvovio.Modal modalData {
				get;
				set;
			}
			
			public string worldId {
				get;
				set;
			}
			
			public System.Action callback {
				get;
				set;
			}
		}

		public class Sidebar {

            /// <summary>
            /// Calls Reset so that the closed default is defined in one place, shared by
            /// construction and later resets.
            /// </summary>
            public Sidebar() {
                Reset();
            }

			public bool open {
				get;
				set;
			}

            public void Reset() {
                open = false;
            }

		}

        public class StarterPack{
            public StarterPack() {}

            public bool showStarterPackPopup{
                get;
                set;
            }

            public enum TrackingOrigin{
                None,
                WorldMap,
                Popup
            }

            public TrackingOrigin trackingOrigin{
                get; set;
            }

		}
		
		public class StoryBook {

            /// <summary>
            /// Public fields holding the world and comic the story book should open at. Both start
            /// at 0, and Reset puts them back to 0.
            /// </summary>
            public int startWorld;
            public int startComic;
			public StoryBook() { }

            public void Reset() {
                startWorld = 0;
                startComic = 0;
            }
		}

        public class Twitcher {
            public enum Source {
                None,
                WorldMap,
                InGameNotification,
                Notification,
                Unknown
            }

            public Twitcher() {

            }

            public string selectedCharacter {
                get;
                set;
            }

            public Source source {
                get;
                set;
            }

            public string backTransition {
                get;
                set;
            }

            /// <summary>
            /// Clears the selected character to an empty string, whereas a new instance holds null.
            /// It sets source to None and leaves backTransition as it was.
            /// </summary>
            public void Reset() {
                selectedCharacter = string.Empty;
                source = Source.None;
            }
        }

        public class WorldMap {
            /// <summary>
            /// Uses Reset for its defaults, so a new map state and a reset one match.
            /// autostartNextLevel is false, flightAnimation is None, animateLevelWonIndex is -1
            /// rather than 0, and animateUnlock is true.
            /// </summary>
            public WorldMap() {
                Reset();
            }

            public bool autostartNextLevel {
                get;
                set;
            }

            public WorldMapView.FlightAnimation flightAnimation {
                get;
                set;
            }

            public int animateLevelWonIndex {
                get;
                set;
            }

            public bool animateUnlock {
                get;
                set;
            }

            public void Reset() {
                autostartNextLevel = false;
                flightAnimation = WorldMapView.FlightAnimation.None;
                animateLevelWonIndex = -1;
                animateUnlock = true;
            }
        }


        #endregion
    }

}
