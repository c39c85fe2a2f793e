/*
 * Registers the app's view interfaces with the injected mediator mapping, pairing each one with
 * the mediator type named beside it. Execute makes one Register call per pair, grouped by feature,
 * and each view interface appears in exactly one call. What the mapping does with a pair is
 * handled inside IMediatorMapping, not here, so a view type left out of this list has no mediator
 * registered by this command. As in BindAppCommands, Timer.Mark and Timer.MarkEnd bracket the
 * work.
 */
using strange.extensions.command.impl;
using Alsanor.Futurama;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// A StrangeIoC command, so mediatorMap is set by injection before Execute runs.
	/// </summary>
	public class BindAppMediators : Command
	{
		/// <summary>
		/// Receives every registration below; an IMediatorMapping has to be bound in the injection
		/// context for this property to be supplied.
		/// </summary>
		[Inject]
		public IMediatorMapping mediatorMap { get; set; }

		public override void Execute()
		{
			// Opens the timing mark that MarkEnd closes at the end.
			Alsanor.Utils.Timer.Mark("BindAppMediators");
			// Each call takes the view interface as its first type argument and the mediator as
			// its second.
			mediatorMap.Register<IAppView, AppMediator>();

			//WorldMap
			mediatorMap.Register<IWorldMapView, WorldMapMediator>();
			
			//Game
			mediatorMap.Register<IGameContainerView, GameContainerMediator>();
			
			//Start
			mediatorMap.Register<IStartView, StartMediator>();
			
			//Pause
			mediatorMap.Register<IPregameBoostView, PregameBoostMediator>();
			// IPregameBoostView is grouped under Pause here, while IPreGameBoostInfoView is
			// registered later under Boosts.
			mediatorMap.Register<IPauseView, PauseMediator>();

			//Lost
			mediatorMap.Register<ILostView, LostMediator>();

			//Won
			mediatorMap.Register<IWonView, WonMediator>();

			//HUD
			mediatorMap.Register<IAppHUDView, AppHUDMediator>();
			// Each HUD piece has its own interface, so each gets its own mediator rather than
			// sharing AppHUDMediator.
			mediatorMap.Register<ILivesAddedView, LivesAddedMediator>();
			mediatorMap.Register<IGameHUDView, GameHUDMediator>();
			mediatorMap.Register<IBossBattleHUDView, BossBattleHUDMediator>();
			mediatorMap.Register<IExtraMovesView, ExtraMovesMediator>();
			mediatorMap.Register<IExtraHealthView, ExtraHealthMediator>();
			mediatorMap.Register<IClimberContinueView, ClimberContinueMediator>();
			mediatorMap.Register<IAddCurrencyView, AddCurrencyMediator>();
			mediatorMap.Register<IWonBannerView, WonBannerMediator>();
			mediatorMap.Register<IObjectivesBannerView, ObjectivesBannerMediator>();
			mediatorMap.Register<IInboxView, InboxMediator>();
			mediatorMap.Register<IBottomAppHUDView, BottomAppHUDMediator>();

			//Settings
			mediatorMap.Register<ISettingsView, SettingsMediator>();
			
			//Update
			mediatorMap.Register<IUpdateView, UpdateMediator>();

			//Rate Us
			mediatorMap.Register<IRateUsView, RateUsMediator>();

			//Like Us
			mediatorMap.Register<ILikeUsView, LikeUsMediator>();

			//Feedback
			mediatorMap.Register<IFeedbackView, FeedbackMediator>();

			//ContentMissing
			mediatorMap.Register<IContentMissingView, ContentMissingMediator>();

			//WheelSpins
			mediatorMap.Register<ISpinWindowView, AdSpinMediator>();

			//Starter Pack
			mediatorMap.Register<IStarterPackView, StarterPackMediator>();

			//Twitcher / Crosslinking
			mediatorMap.Register<ITwitcherHomeView, TwitcherHomeMediator>();
			mediatorMap.Register<ITwitcherContactsView, TwitcherContactsMediator>();
			mediatorMap.Register<ITwitcherProfileView, TwitcherProfileMediator>();
			mediatorMap.Register<ITwitcherNotificationView, TwitcherNotificationMediator>();
			// The Facebook and social ID connect buttons use separate interfaces and separate
			// mediators.
			mediatorMap.Register<IFacebookConnectButtonView, FacebookConnectButtonMediator>();
			mediatorMap.Register<ISocialIDConnectButtonView, SocialIDConnectButtonMediator>();
			mediatorMap.Register<IRequestCountView, RequestCountMediator>();
			mediatorMap.Register<IHelpshiftNotificationCounterView, HelpshiftNotificationCounterMediator>();

			//Highscore
			mediatorMap.Register<IHighscoreView, HighscoreMediator>();

			//Alert
			mediatorMap.Register<IModalView, ModalMediator>();

			//Comics
			mediatorMap.Register<IComicView, ComicMediator>();
			mediatorMap.Register<IComicContextMenuView, ComicContextMenuMediator>();

			//AddLives
			mediatorMap.Register<IAddLivesView, AddLivesMediator>();

			//Commerce
			mediatorMap.Register<IPurchaseInProgressView, PurchaseInProgressMediator>();
			// In progress, failed and successful purchases each have their own view interface and
			// mediator.
			mediatorMap.Register<IPurchaseFailedView, PurchaseFailedMediator>();
			mediatorMap.Register<IPurchaseSuccessfulView, PurchaseSuccessfulMediator>();

			//Background
			mediatorMap.Register<IBackgroundView, BackgroundMediator>();
			mediatorMap.Register<IBackgroundContainerView, BackgroundContainerMediator>();

			//Boosts
			mediatorMap.Register<IBoostPurchaseView, BoostPurchaseMediator>();
			mediatorMap.Register<IBoostUnlockedView, BoostUnlockedMediator>();
			mediatorMap.Register<IBoostGiftView, BoostGiftMediator>();
			mediatorMap.Register<IPreGameBoostInfoView, PreGameBoostInfoMediator>();
			mediatorMap.Register<IBoostInfoView, BoostInfoMediator>();

			//MFS
			mediatorMap.Register<IMFSView, MFSMediator>();

			//MetaMap
			mediatorMap.Register<IMetaMapView, MetaMapMediator>();
			mediatorMap.Register<IMetaMapNotificationBubbleView, MetaMapNotificationBubbleMediator>();

			//Sidebar
			mediatorMap.Register<ISidebarView, SidebarMediator>();

			//StoryBook
			mediatorMap.Register<IStoryBookView, StoryBookMediator>();

			//Identity Conflict
			mediatorMap.Register<IIdentityConflictView, IdentityConflictMediator>();

			//DisableStory
			mediatorMap.Register<IDisableStoryView, DisableStoryMediator>();

			//EndOfContent
			mediatorMap.Register<IEndOfContentView, EndOfContentMediator>();

			//WorldTitle
			mediatorMap.Register<IWorldTitleView, WorldTitleMediator>();

			//SpyDrone
			mediatorMap.Register<IWorldSpyDroneView, WorldSpyDroneMediator>();

			//Events
			mediatorMap.Register<IEventInfoView, EventInfoMediator>();
			// IOfferView is grouped under Events, alongside the event info view.
			mediatorMap.Register<IOfferView, OfferMediator>();

			//Collection
			mediatorMap.Register<ICollectionsView, CollectionsMediator>();
			// The Collection group registers five pairs, from the main collections view through to
			// card details.
			mediatorMap.Register<IAddCardsView, AddCardsMediator>();
			mediatorMap.Register<IClaimCardsView, ClaimCardsMediator>();
			mediatorMap.Register<IClaimRewardsView, ClaimRewardsMediator>();
			mediatorMap.Register<ICardDetailsView, CardDetailsMediator>();

			//ShipSelector
			mediatorMap.Register<IShipSelectorView, ShipSelectorMediator>();

			//Facebook Login
			mediatorMap.Register<IFacebookLoginPopupView, FacebookLoginPopupMediator>();
			// IRewardPopupView sits in the Facebook Login group, and HandleFacebookLogin
			// dispatches the "!ShowReward" view event after granting its reward.
			mediatorMap.Register<IRewardPopupView, RewardPopupMediator>();

			//Daily Bucks
			mediatorMap.Register<IDailyBucksClaimView, DailyBucksClaimMediator>();
			mediatorMap.Register<IDailyBucksPopupView, DailyBucksPopupMediator>();

			// Closes the timing mark opened at the top of Execute.
			Alsanor.Utils.Timer.MarkEnd();
		}
	}
}
