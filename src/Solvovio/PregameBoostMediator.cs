/*
 * Drives the pregame boost selection screen. On registration it records which boosts have a
 * running unlimited period. It then builds one button Data entry per pregame boost from the user's
 * progress markers, the current level's allowed boosts and the current selection, and hands these
 * entries to the view. A button press either advances a boost tutorial, toggles the boost in
 * pregameBoost.activatedBoosts, opens the purchase screen or shows a tooltip, and each change
 * rebuilds the data through RefreshView. UpdateButtonStates must run before UpdateBoostAmounts,
 * because only it creates the entries that UpdateBoostAmounts indexes.
 */
using UnityEngine;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;
using Alsanor.Utils;
using Utils = Alsanor.Utils.Utils;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Solvovio
{
	public class PregameBoostMediator : Mediator<IPregameBoostView>
	{
		[Inject] public IUser user { get; set; }
        [Inject] public IBoostsConfig boostsConfig { get; set; }
		[Inject] public IPregameBoost pregameBoost { get; set; }
		[Inject] public ILevelDataProvider levelDataProvider { get; set; }
		[Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
		[Inject] public ITutorialList tutorialList { get; set; }
		[Inject] public ILocalizationService localizationService { get; set; }
		[Inject] public IAudioService audioService { get; set; }
		[Inject] public IToolTipService toolTipService { get; set; }
		[Inject] public ISettings settings { get; set; }
        [Inject] public IUIState uiState { get; set; }
        [Inject] public UnlockBoostsSignal unlockBoosts { get; set; }
        [Inject] public IEvents events { get; set; }

        private PregameTutorial _tutorial;
	    /// <summary>
	    /// Per-boost display data handed to the view. It holds only Pregame-context boosts and is
	    /// cleared and rebuilt on every refresh.
	    /// </summary>
	    private IDictionary<BoostType, PregameBoostButton.Data> _boostData = new Dictionary<BoostType, PregameBoostButton.Data>();
	    /// <summary>
	    /// Holds true where the user's unlimited period for a boost type ends after the current
	    /// epoch time, and false where it has already ended. Types with no end time have no key. It
	    /// is built once in OnRegister.
	    /// </summary>
	    private Dictionary<BoostType, bool> pregameBoostUnlimited;

	    /// <summary>
	    /// Added to the pressed button's position to place the tooltip, so a button at (100, 50)
	    /// puts the tip at (100, 290).
	    /// </summary>
	    private readonly Vector2 TOOLTIP_OFFSET = new Vector2(0, 240);

	    /// <summary>
	    /// Selection sounds played when a boost is turned on through the normal path. It has
	    /// entries for three boost types.
	    /// </summary>
	    private readonly Dictionary<BoostType, AudioId> SELECT_BOOST_TYPE_TO_AUDIOID = new Dictionary<BoostType, AudioId>()
	    {
            { BoostType.PrechargeCompanion, AudioId.BoostSelectPrechargeCompanion },
            { BoostType.SuperDroneBulletBombRainbow, AudioId.BoostSelectSuperDroneBulletBombRainbow },
            { BoostType.ColorSort, AudioId.BoostSelectColorSort }
        };

        public override void OnRegister()
		{
			base.OnRegister();

            view.onButtonPressed += BoostPressed;
            view.onShowBoostInfo += OnShowBoostInfo;

            // Dispatched before any progress marker is read below, so the button states see
            // whatever its handlers change on the user.
            unlockBoosts.Dispatch();

            _boostData.Clear();
            pregameBoostUnlimited = new Dictionary<BoostType, bool>();
            // Must be filled before UpdateBoostAmounts, which copies these flags into the button
            // data. Each flag is also stored on the user as unlimitedBoostActive.
            foreach (var boost in boostsConfig.boosts.Values)
            {
                if (user.unlimitedBoostEndTimes.ContainsKey(boost.type))
                {
                    if (user.unlimitedBoostEndTimes[boost.type] > Time.EpochTime())
                    {
                        pregameBoostUnlimited.Add(boost.type, true);                        
                        user.unlimitedBoostActive[boost.type] = true;
                    }
                    else
                    {
                        pregameBoostUnlimited.Add(boost.type, false);
                        user.unlimitedBoostActive[boost.type] = false;
                    }
                }
                
            }

            UpdateButtonStates();
            UpdateBoostAmounts();

            view.selectBoostText = localizationService.GetText("boosts_select_boosts");
            string freeText = localizationService.GetText("button_free_of_charge");
            // The view looks up one entry per button by its boost type, so every button's type
            // must be a Pregame boost in the config.
            view.Init(_boostData, freeText);
            view.SetEvent(events.currentEventType);            
            var level = levelDataProvider.currentLevel;            
            _tutorial = tutorialList.GetPregameTutorial(level.name);            
            // The tutorial runs only while it is active and its boost-introduction marker is not
            // yet stored. Reset is followed by AdvanceTutorial, which shows the step it increments
            // to.
            if (_tutorial.isActive && !user.progressMarkers.IsSet(ProgressMarkerHelper.GetMarkerForBoostIntroduction(_tutorial.boostIntroduced)))
            {
                _tutorial.Reset();
                AdvanceTutorial();
            }
            else
            {
                _tutorial.Deactivate();
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();

            view.onButtonPressed -= BoostPressed;
            view.onShowBoostInfo -= OnShowBoostInfo;
        }

		/// <summary>
		/// Clearing first drops the old Data objects, so every refresh starts from freshly created
		/// entries.
		/// </summary>
		public void RefreshView()
		{ 
            _boostData.Clear();
			UpdateButtonStates();
            UpdateBoostAmounts();
			view.Refresh(_boostData);
		}

		/// <summary>
		/// Picks one state per pregame boost, and the first match wins: Locked without the unlock
		/// marker, Deactivated if the current level does not allow the boost, Activated if it is
		/// already selected, otherwise Unlocked.
		/// </summary>
		private void UpdateButtonStates()
		{
			var level = levelDataProvider.currentLevel;
		    
            foreach(BoostConfig boostConfig in boostsConfig.boosts.Values)
            {
				if(boostConfig.context != BoostContext.Pregame)
				{
                    // skip ingame boosts
                    continue;
				}
				
				string boostUnlockedMarker = ProgressMarkerHelper.GetMarkerForBoostUnlocked(boostConfig.type);
				PregameBoostButton.ButtonState buttonState;
				
				if(!user.progressMarkers.IsSet(boostUnlockedMarker))
				{
					buttonState = PregameBoostButton.ButtonState.Locked;
				}
                else if (!level.pregameBoosts.Contains(boostConfig.type))
                {
					buttonState = PregameBoostButton.ButtonState.Deactivated;
				}
                else if (pregameBoost.activatedBoosts.Contains(boostConfig.type))
                {
					buttonState = PregameBoostButton.ButtonState.Activated;
				}
                else
                {
					buttonState = PregameBoostButton.ButtonState.Unlocked;
				}
				
				_boostData[boostConfig.type] = new PregameBoostButton.Data();
				_boostData[boostConfig.type].state = buttonState;
			}
		}

	    /// <summary>
	    /// Fills the free, amount and unlimited fields on the entries that UpdateButtonStates has
	    /// already created.
	    /// </summary>
	    private void UpdateBoostAmounts()
	    {
			foreach(BoostConfig boostConfig in boostsConfig.boosts.Values)
			{
				if(boostConfig.context != BoostContext.Pregame)
				{
					continue;
				}

				int level = levelDataProvider.currentGlobalLevelIndex;

				// A boost is free only on its introduction level, compared against the global
				// level index.
				_boostData[boostConfig.type].isFree = boostConfig.introductionLevel == level;

				if (!_boostData[boostConfig.type].isUnlimited)
				{
					// The shown amount subtracts the pending selection, so 3 owned and activated
					// shows 2. The user's stored amount is not changed here.
					_boostData[boostConfig.type].amount = user.GetBoostData(boostConfig.type).amount - (pregameBoost.activatedBoosts.Contains(boostConfig.type) ? 1 : 0);
				}

				if (user.unlimitedBoostEndTimes.ContainsKey(boostConfig.type))
				{
				    _boostData[boostConfig.type].unlimitedEndTime = user.unlimitedBoostEndTimes[boostConfig.type];
				}

				if (pregameBoostUnlimited.ContainsKey(boostConfig.type))
				{
				    _boostData[boostConfig.type].isUnlimited = pregameBoostUnlimited[boostConfig.type];
				}
                
			    // A free boost has to be usable, so being free while Locked or Deactivated is
			    // logged as an error.
			    if (_boostData[boostConfig.type].isFree)
			    {
			        if (_boostData[boostConfig.type].state == PregameBoostButton.ButtonState.Locked ||
			            _boostData[boostConfig.type].state == PregameBoostButton.ButtonState.Deactivated)
			        {
			            Log.Error(string.Format("PREGAME BOOST {0} CANNOT BE FREE AND {1} AT THE SAME TIME!", boostConfig.type, _boostData[boostConfig.type].state ));
			        }   
			    }   
			}
	    }

		/// <summary>
		/// Checks the cases in order: the boost the current tutorial step asks for, then a usable
		/// boost (toggled), then a buyable one (purchase screen), and otherwise a tooltip. Pressing
		/// a different boost during the tutorial falls through to the normal cases.
		/// </summary>
		private void BoostPressed(BoostType boostType, Vector2 position)
		{
			Log.Info("PREGAME BOOST: Selected " + boostType);
			if(_tutorial.isActive && _tutorial.GetCurrentStep().boosterToSelect == boostType)
			{
				// Added without the toggle check, so the tutorial step ends with the boost in the
				// selection.
				pregameBoost.activatedBoosts.Add(boostType);
				RefreshView();
				AdvanceTutorial();
			}
			else if(CanUsePregameBoost(boostType))
			{
                if (!pregameBoost.activatedBoosts.Contains(boostType))
                {
                    pregameBoost.activatedBoosts.Add(boostType);
                    // The sound plays only when a boost is turned on, not when it is deselected.
                    audioService.Play(SELECT_BOOST_TYPE_TO_AUDIOID[boostType]);
                }
                else
                {
                    pregameBoost.activatedBoosts.Remove(boostType);
                }
				
				RefreshView();
			}
			else if (CanBuyPregameBoost(boostType))
			{
				audioService.Play( AudioId.BoostShopShow );
                uiState.boostPurchase.boostType = boostType;
                managedViewEvent.Dispatch("!ShowBoostPurchase");
			}
			else
			{
				string tipText = string.Empty;
				// Deactivated boosts get the deactivated text. Any other state gets the locked
				// text, filled with the boost's introduction level.
				if(_boostData[boostType].state == PregameBoostButton.ButtonState.Deactivated)
				{
					tipText = localizationService.GetText("boost_deactivated_tooltip");
				}
				else
				{
				    tipText = localizationService.GetText("boost_locked_tooltip", boostsConfig.GetConfig(boostType).introductionLevel);
				}
				toolTipService.ShowTipWithLocalizationKey(tipText, new Alsanor.Utils.Math.Vector2<float> { x = position.x + TOOLTIP_OFFSET.x, y = position.y + TOOLTIP_OFFSET.y }, settings.toolTipAutoHideDelay);
			}
		}

		/// <summary>
		/// While IncrementStep reports another step, that step's text and target boost go to the
		/// view. Once it reports none, the introduction marker is stored so the tutorial does not
		/// run on later registrations, and the overlay is hidden.
		/// </summary>
		private void AdvanceTutorial()
		{
			if(_tutorial.IncrementStep())
			{
				//show tutorial
				var pregameTutorialStep = _tutorial.GetCurrentStep();
				string text = localizationService.GetText(pregameTutorialStep.textKey);
				view.InitTutorialStep(text, pregameTutorialStep.boosterToSelect);
			}
			else
			{
				user.progressMarkers.Add(ProgressMarkerHelper.GetMarkerForBoostIntroduction(_tutorial.boostIntroduced));
				view.ResetTutorial();
			}

			RefreshView();
		}

		private bool CanUsePregameBoost(BoostType boostType)
		{
			// A boost is usable when the user owns at least one, an unlimited period is running or
			// it is free, and its button is Unlocked or Activated. Allowing Activated lets a
			// second press deselect it.
			return (user.GetBoostData(boostType).amount > 0 || _boostData[boostType].isUnlimited || _boostData[boostType].isFree) && 
                ( _boostData[boostType].state == PregameBoostButton.ButtonState.Unlocked || _boostData[boostType].state == PregameBoostButton.ButtonState.Activated );
		}
		
		private bool CanBuyPregameBoost(BoostType boostType)
		{
			// Reached only after CanUsePregameBoost has failed, so an Unlocked boost here has no
			// owned, unlimited or free copy.
			return user.GetBoostData(boostType).amount <= 1 && _boostData[boostType].state == PregameBoostButton.ButtonState.Unlocked;
		}

        private void OnShowBoostInfo()
        {
            this.managedViewEvent.Dispatch("!ShowPreGameBoostInfo");
        }
	}
}
