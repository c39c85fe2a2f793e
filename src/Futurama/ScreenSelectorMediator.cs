/*
 * Mediates a developer screen selector that lists the event IDs of all UI flow transitions as
 * buttons. Picking a screen fills the shared UI state with sample data for that screen, then
 * dispatches the event prefixed with "!" so the flow opens it. While another screen is chosen, the
 * list shrinks to a single "ShowScreenSelector" entry for going back. A level selection mode lists
 * the level where each boost is introduced and sets the current world and level from the choice.
 * WireUp subscribes to the view first, then Init fills the state and RefreshView draws it.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Alsanor.Services.Identity;
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Futurama
{
    public class ScreenSelectorMediator : ManagedMediator<IScreenSelectorView>
    {
        [Inject] public ILevelDataProvider levelDataProvider { get; set; }
        [Inject] public IBoostsConfig boostsConfig { get; set; }
        [Inject] public ILoadingScreenService loadingScreenService { get; set; }
        [Inject] public IUIState uiState { get; set; }
        [Inject] public IBarks barks { get; set; }
        [Inject] public IOffers offers { get; set; }

        List<string> _eventIds = new List<string>();

        protected override void WireUp()
        {
            view.onScreenSelected += OnScreenSelected;
            view.onLanguageSelected += OnLanguageSelected;
            view.onLevelSelected += OnLevelSelected;
            view.onShowLevelSelection += OnShowLevelSelection;

            Init();
            RefreshView();
        }

        protected override void TearDown()
        {
            view.onScreenSelected -= OnScreenSelected;
            view.onLanguageSelected -= OnLanguageSelected;
            view.onLevelSelected -= OnLevelSelected;
			view.onShowLevelSelection -= OnShowLevelSelection;
        }

        public override void RefreshView()
        {
            view.UpdateScreenList(_eventIds);
        }

        protected override void OnShow()
        {
            base.OnShow();
            RefreshView();

        }

        /// <summary>
        /// Rebuilds the full list of event IDs, picks the first offer and the package of its first
        /// group as current, and ends the loading screen. The indexing needs at least one offer and
        /// one group, and the package ID must be present in the packages dictionary.
        /// </summary>
        private void Init()
        {
            _eventIds = new List<string>();
            foreach(UITransition transition in uiFlow.transitions)
            {
                _eventIds.Add(transition.eventId);
            }

            offers.currentOffer = offers.offers[0];
            offers.currentPackage = offers.packages[offers.currentOffer.groups[0].packageId];

            view.UpdateLanguageList(new List<string>(LocalizationConstant.SUPPORTED_LANGUAGES));
            loadingScreenService.FinishLoading();
        }

        private void OnShowLevelSelection()
        {
            Dictionary<WorldLevelPair, string> levelButtonData = new Dictionary<WorldLevelPair, string>();

			foreach(var boostConfig in boostsConfig.boosts.Values)
			{
				// Splits the global introduction level into world and local level; a boost of type
				// X at world 1 level 3 gets the label "Boost X (1,3)".
				int worldIndex = LevelDataProvider.CalculateWorldIndex(boostConfig.introductionLevel);
				int levelIndex = LevelDataProvider.CalculateLocalLevelIndex(boostConfig.introductionLevel);

				string text = string.Format("Boost {0} ({1},{2})", boostConfig.type, worldIndex, levelIndex);
				// Add throws if two boosts produce keys that compare equal, for example two boosts
				// introduced at the same level.
				levelButtonData.Add(new WorldLevelPair{world = worldIndex, level = levelIndex}, text);
			}
            
            view.ShowLevelButtonList(levelButtonData);
        }

        private void OnScreenSelected(string screenId)
        {
            // The language list is shown only on the selector itself and is hidden while another
            // screen is being tested.
            view.ShowLanguageSelection(screenId == "ShowScreenSelector");

            if (screenId == "ShowScreenSelector")
            {
                _eventIds = new List<string>();
                foreach(UITransition transition in uiFlow.transitions)
                {
                    _eventIds.Add(transition.eventId);
                }
            }
            else 
            {
                _eventIds = new List<string>() { "ShowScreenSelector" };
            }

            RefreshView();

            //Set the UIState in case we need to test a flow that relies on it
            SetUIState(screenId);

            // The "!" prefix is part of the event name sent through the managed view event, so it
            // is added to the plain transition ID.
            managedViewEvent.Dispatch("!" + screenId);
        }

        private void OnLanguageSelected(string language)
        {
            localizationService.SetLanguage(language, true);
        }

        private void OnLevelSelected(WorldLevelPair pair)
        {
            // Sets the current world and level, which SetUIState later uses to find the boost
            // introduced there; Init then resets the list to all transitions.
            levelDataProvider.SetCurrentWorld(pair.world);
            levelDataProvider.SetCurrentLevel(pair.level);

            Init();
            RefreshView();
        }

        private void SetUIState(string screenId)
        {
            // Looks up the boost introduced at the current world and level, for the two boost
            // screens below.
            BoostConfig boostConfig = boostsConfig.FindNewBoostForLevel(levelDataProvider.currentWorldIndex, levelDataProvider.currentLevelIndex);

            switch (screenId)
            {
                case "BoostGift":
                    uiState.boostGift.boostConfig = boostConfig;
                    break;

                case "BoostPurchase":
                    uiState.boostPurchase.boostType = boostConfig.type;
                    // Uses the first package of the boost's configuration, so the boost needs at
                    // least one package.
                    uiState.boostPurchase.package = boostConfig.packages[0];
                    break;

                // Screens with no case here, such as "Won", open with whatever UI state they
                // already hold.
                case "Won":
                    break;
					
                case "Lost":
                    uiState.lost.lossReason = LossReasonId.OutOfMoves;
                    break;

                case "Cancel":
                    uiState.lost.lossReason = LossReasonId.Quit;
                    break;

                case "IdentityConflict":
                    // Builds a conflict from sample passports, and its continuation ignores the
                    // result, so choosing an option on that screen changes nothing.
                    uiState.identityConflict.identityConflict = new IdentityConflict(new IdentityConflictWithContinuation(ConflictType.ALL,
                                                                                                                         null,
                                                                                                                         Maybe.Just(new Passport {UserName = "John Doe"}),
                                                                                                                         new Passport { UserName = "Jane Doe" },
                                                                                                                         Maybe.Just(string.Empty)),
                                                                                     (result) => { 
                                                                                         // Do nothing, just for testing
                                                                                     });
                    break;
            }
        }
    }
}
