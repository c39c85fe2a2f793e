/*
 * Mediator between the boost button bar and the game systems. OnRegister subscribes to boost
 * selection changes, view taps and several signals, and refreshes the bar at once if a round is
 * running; OnRemove removes each of those subscriptions. Every refresh and every tap derives a
 * button's state through DetermineState, from the tutorial step, the unlock marker, the level's
 * boost list and the owned amount. Taps are routed by that state: a locked boost shows a tooltip,
 * a usable one opens the bubble, and an empty one opens or retargets the purchase flow.
 */
using Alsanor.Strange.Mediators;
using Alsanor.Utils.Math;


namespace Alsanor.Futurama
{
	public class BoostsMediator : Mediator<IBoostsView>
	{
		/// <summary>
		/// Button i in the sorted order gets delay 0.3 + 0.4 * i seconds, so the third tube (i = 2)
		/// appears at 1.1 s.
		/// </summary>
		private const float DELAY_OFFSET = 0.3f;

		private const float DELAY_INTERVAL = 0.4f;

		/// <summary>
		/// Tooltips appear 300 units above the tapped button's position.
		/// </summary>
		private readonly UnityEngine.Vector2 TOOLTIP_OFFSET = new UnityEngine.Vector2(0f, 300f);


		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public IBoost boost { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ShowBoostBubbleSignal showBoostBubble { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public GameStartedSignal gameStarted { get; set; }

		[Inject]
		public AdvanceTutorialSignal advanceTutorial { get; set; }

		[Inject]
		public ShowTutorialStepSignal showTutorialStep { get; set; }

		[Inject]
		public TutorialFinishedSignal tutorialFinished { get; set; }

		[Inject]
		public ITutorial tutorial { get; set; }

		[Inject]
		public UpdateBoostsUISignal updateBoostUI { get; set; }

		[Inject]
		public PlayBoostTubeTriggerAnimationSignal playBoostTubeTriggerAnimation { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IBoostsConfig boostsConfig { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public IToolTipService toolTipService { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public SetBoostPurchaseTypeSignal setBoostPurchaseType { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public TutorialInputCompletedSignal tutorialInputCompleted { get; set; }
		
		[Inject]
		public IEvents events { get; set; }

		public override void OnRegister()
		{
			boost.onSelectionChange += OnSelectionChange;
			view.onActivate += OnActivate;
			updateBoostUI.AddListener(OnBoostUpdate);
			showTutorialStep.AddListener(OnShowTutorialStep);
			gameStarted.AddListener(OnGameStarted);
			tutorialFinished.AddListener(OnTutorialFinished);
			playBoostTubeTriggerAnimation.AddListener(OnPlayBoostTubeTriggerAnimation);

			base.OnRegister();

			// Registering while a round is already running draws the bar at once, with animation.
			if(round.gameMode == GameMode.Running)
			{
				RefreshView(true);
			}
		}

		public override void OnRemove() {
			boost.onSelectionChange -= OnSelectionChange;
			view.onActivate -= OnActivate;
			updateBoostUI.RemoveListener(OnBoostUpdate);
			showTutorialStep.RemoveListener(OnShowTutorialStep);
			gameStarted.RemoveListener(OnGameStarted);
			tutorialFinished.RemoveListener(OnTutorialFinished);
			playBoostTubeTriggerAnimation.RemoveListener(OnPlayBoostTubeTriggerAnimation);

			base.OnRemove();
		}

		private void OnPlayBoostTubeTriggerAnimation(BoostType type)
		{
			view.PlayBoostTubeTriggerAnimation(type);
		}

		private void OnTutorialFinished() {
			RefreshView(false);
		}

		private void OnSelectionChange()
		{
			// The bubble's accept button follows whether the current boost input is complete.
			view.ActivateAcceptButton(boost.isInputComplete);
		}
			
		private void OnActivate(BoostType type, UnityEngine.Vector2 position)
		{
			BoostData data = user.GetBoostData(type);

			// The state is recomputed from current data on each tap rather than read from the
			// button.
			BoostButtonView.State state = DetermineState(data, type);

			if(state == BoostButtonView.State.Locked)
			{
				int introductionLevel = boostsConfig.GetConfig(type).introductionLevel;
				// The locked tooltip text is built with the level at which this boost is
				// introduced.
				string tooltipText = localizationService.GetText("boost_locked_tooltip", introductionLevel);
				toolTipService.ShowTipWithLocalizationKey(tooltipText, new Vector2<float> { x = position.x + TOOLTIP_OFFSET.x, y = position.y + TOOLTIP_OFFSET.y }, settings.toolTipAutoHideDelay);
			}
			else if(phases.currentType == PhaseType.ReceivingInput || phases.currentType == PhaseType.BuyBoost)
			{
				// Taps outside the ReceivingInput and BuyBoost phases do nothing. Inside them,
				// every tap dispatches tutorial input completion, including a Deactivated boost,
				// which then matches neither inner branch.
				tutorialInputCompleted.Dispatch();

				if(state == BoostButtonView.State.Available || state == BoostButtonView.State.Free)
				{
					//if the player selects a boost while being in buyboost it goes back to game
					if(phases.currentType == PhaseType.BuyBoost){
						phases.Enter(PhaseType.ReceivingInput);
						managedViewEvent.Dispatch("!BackToGame");
					}
					// Only these three boost types have a selection sound; any other type plays
					// none.
					switch(type)
					{
						case BoostType.TileClear:
							audioService.Play(AudioId.BoostTileClearSelected);
							break;
						
						case BoostType.Hailstorm:
							audioService.Play(AudioId.BoostHailstormSelected);
							break;
						
						case BoostType.SuperDroneDelivery:
							audioService.Play(AudioId.BoostSuperDroneDeliverySelected);
							break;
					}

					// The bubble is shown for the chosen type before the tutorial is advanced.
					showBoostBubble.Dispatch(true, type);

					advanceTutorial.Dispatch();
				}
				else if(state == BoostButtonView.State.Buy)
				{
					//if the player selects a boost while being in buyboost the purchase type is getting changed
					if(phases.currentType == PhaseType.BuyBoost){
                        setBoostPurchaseType.Dispatch(type);
					}
					else{
						// The phase and the chosen boost type are set before the purchase view
						// event is dispatched.
						phases.Enter(PhaseType.BuyBoost);
						uiState.boostPurchase.boostType = type;
                        managedViewEvent.Dispatch("!ShowBoostPurchase");
                    }
				}

			}
		}

		/// <summary>
		/// True only while a tutorial is active and its current step grants this boost for free;
		/// DetermineState makes the same step check without testing isActive.
		/// </summary>
		private bool IsBoosterTutorial(BoostType type)
		{
			TutorialStep currentStep = tutorial.GetCurrentStep();

			return tutorial.isActive && currentStep != null && currentStep.freeBoost == type;
		}

		private void OnBoostUpdate(BoostType type)
		{
			BoostData data = user.GetBoostData(type);

			// A single-entry update: animated and delay keep their defaults of false and 0, and
			// BoostsView leaves buttons of other types untouched.
			var typeData = new System.Collections.Generic.Dictionary<BoostType, BoostButtonView.Data>(){
				{ type, new BoostButtonView.Data(){
						amountText = data.amount.ToString(),
						freeText = localizationService.GetText("button_free_of_charge"),
						newState = DetermineState(data, type)
					}
				}
			};

			view.UpdateBoostButtons(typeData);
		}

		private void OnShowTutorialStep(TutorialViewData data)
		{
			RefreshView(true);
		}

		private void OnGameStarted() {
			RefreshView(true);	
		}

		private void RefreshView(bool animated)
		{
			// build an ordered collection of boosters configured for ingame boosters
			var activeBoosters = new System.Collections.Generic.List<BoostConfig>();
			// Only boosts with the InGame context are shown.
			foreach(BoostConfig config in boostsConfig.boosts.Values){
				if(config.context == BoostContext.InGame){
					activeBoosters.Add(config);
				}
			}
			activeBoosters.Sort((BoostConfig a, BoostConfig b) => {
				// Subtraction comparer: levels 3 and 7 give -4, so level 3 sorts first. List.Sort
				// is unstable, so boosts with equal levels have no fixed order.
				return a.introductionLevel - b.introductionLevel;
			});


			// and put the same data into the view as expected by the interface
				var buttonData = new System.Collections.Generic.Dictionary<BoostType, BoostButtonView.Data>();
				for(var ndx = 0; ndx < activeBoosters.Count; ndx++){
					BoostConfig config = activeBoosters[ndx];
					float delay = DELAY_OFFSET + DELAY_INTERVAL * ndx;
					BoostData data = user.GetBoostData(config.type);
					BoostButtonView.State state = DetermineState(data, config.type);

					// animated only ever turns off: once a Locked boost comes up in sorted order,
					// it and every later button are unanimated and play no appearing sound. States
					// Available, Locked, Available give true, false, false.
					animated &= state != BoostButtonView.State.Locked;

					buttonData.Add(config.type, new BoostButtonView.Data() {
						amountText = data.amount.ToString(),
						freeText = localizationService.GetText("button_free_of_charge"),
						newState = state,
						animated = animated,
						delay = delay
					});

					if(animated){
						// Each appearing sound is scheduled with its own button's delay.
						audioService.Play(AudioId.BoostTubeAppearing, CharacterId.Default, -1, delay);
					}
				}
				

				// Event backgrounds are set before the buttons get their new data.
				view.SetEvent(events.currentEventType);
				
				view.UpdateBoostButtons(buttonData);
		}


		/// <summary>
		/// Checks run in priority order. A tutorial step granting this boost free wins, even over a
		/// locked boost; a boost not yet unlocked is Locked; a step that disables boosts, or a
		/// level without this boost, gives Deactivated; a positive amount gives Available; anything
		/// else gives Buy. An unlocked boost listed for the level with amount 0 is Buy.
		/// </summary>
		private BoostButtonView.State DetermineState(BoostData data, BoostType type)
		{
			TutorialStep currentStep = tutorial.GetCurrentStep();

			bool boosterAvailableForLevel = level.ingameBoosts.Contains(type);

			// With no current tutorial step, boosts are never disabled by it.
			bool disableBoosts = currentStep != null && !currentStep.boostEnabled;

		
			bool boosterAvailable = user.progressMarkers.IsSet(ProgressMarkerHelper.GetMarkerForBoostUnlocked(type));
			bool boostersAvailable = data.amount > 0;

			bool boosterTutorial = currentStep != null &&  currentStep.freeBoost == type;

			BoostButtonView.State state;
			if(boosterTutorial)
			{
				state = BoostButtonView.State.Free;
			}
			else if(boosterAvailable == false)
			{
				state = BoostButtonView.State.Locked;
			}
			else if(disableBoosts || !boosterAvailableForLevel)
			{
				state = BoostButtonView.State.Deactivated;
			}
			else if(boostersAvailable == true)
			{
				state = BoostButtonView.State.Available;
			}
			else //boosters not available
			{
				state = BoostButtonView.State.Buy;
			}

			return state;
		}
	}
}
