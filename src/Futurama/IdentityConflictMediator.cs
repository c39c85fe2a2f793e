/*
 * Drives the identity conflict screen, which lets the player keep the current account or switch to
 * the new one. RefreshView takes the pending conflict from the shared UI state and fills in the
 * labels. It also asks the identity service for data about the new id, and
 * OnIdConflictDataAvailable later fills in that id's level. Choosing the current id resolves the
 * conflict at once. Choosing the new id blocks input and shows a loading screen until
 * OnConflictResolutionComplete syncs the user and routes to either the first session or the world
 * map.
 */
using strange.extensions.signal.impl;
using System;
using TMPro;
using Alsanor.Foundation.Localization;
using Alsanor.Services.Identity;
using Alsanor.Lambda.Control.Monad;
using Maybe = Alsanor.Lambda.Control.Monad.Maybe;
using Alsanor.UnityFramework;
using Alsanor.UserFramework;

namespace Alsanor.Futurama
{
	public class IdentityConflictMediator
		: ManagedMediator<IIdentityConflictView>
	{
		[Inject]
		public ISocialIdentityService socialIdentityService { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public SyncUserSignal syncUser { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		[Inject]
		public ILoadingScreenService loadingScreenService { get; set; }

		[Inject]
		public InitFirstSessionSignal initFirstSession { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		/// <summary>
		/// Conflict being resolved on this screen; set in RefreshView and cleared once a choice is
		/// made or resolution completes.
		/// </summary>
		private Alsanor.Services.Identity.IdentityConflict _identityConflict;

		/// <summary>
		/// True while a switch to the new id is in progress; IsAcceptingInput reads it to ignore
		/// button presses during that time.
		/// </summary>
		private bool _inputBlocked = false;

		protected override void WireUp()
		{
			// Both handlers are wrapped so they only run while IsAcceptingInput returns true.
			view.chooseCurrentId = ExecuteIfAcceptingInput (OnChooseCurrentId);
			view.chooseNewId = ExecuteIfAcceptingInput (OnChooseNewId);
			socialIdentityService.idConflictDataAvailable = OnIdConflictDataAvailable;
		}

		protected override void TearDown()
		{
			// The view calls these delegates without a null check, so no-op lambdas keep late
			// button presses from throwing after teardown.
			view.chooseCurrentId = () => { };
			view.chooseNewId = () => { };
			socialIdentityService.idConflictDataAvailable = null;
			socialIdentityService.conflictResolutionComplete = null;
		}

		protected override void OnShow()
		{
			base.OnShow ();
			// The screen is now showing, so the shared request to pop it up is cleared.
			uiState.identityConflict.shouldShowResolvePopup = false;
		}

		public override void RefreshView()
		{
			view.titleText = localizationService.GetText ("ui_identityconflict_title");
			view.infoText = localizationService.GetText ("ui_identityconflict_description");
			if (uiState.identityConflict.identityConflict != null) {
				// The conflict is moved out of the shared state, so a later refresh with no new
				// conflict leaves the current labels and local conflict untouched.
				_identityConflict = uiState.identityConflict.identityConflict;
				uiState.identityConflict.identityConflict = null;
				string newId = _identityConflict.NewStateId.ValueOr (String.Empty);
				// Level data for the new id is only requested when the conflict has a new state
				// id; the answer arrives through OnIdConflictDataAvailable.
				if (newId != String.Empty) {
					socialIdentityService.FetchIdConflictData (newId);
				}
				Passport currentPassport = _identityConflict.CurrentPassport.ValueOr(null);
				int currentWorldIndex = user.highestWorldIndex;
				int currentLevelIndex = user.highestLevelIndex;
				// The current account's progress is shown as one global level number, derived from
				// the user's highest world and level indexes.
				int globalLevelIndex = LevelDataProvider.CalculateGlobalLevelIndex (currentWorldIndex, currentLevelIndex);
				view.chooseCurrentText = 
					localizationService.GetText ("ui_identityconflict_continue", currentPassport.UserName, globalLevelIndex);
				if (_identityConflict.ConflictType == ConflictType.OldIdStateVsNewId) {
					view.chooseNewText = localizationService.GetText ("ui_identityconflict_switch_to_new", 
						_identityConflict.NewPassport.UserName);
				} else if (_identityConflict.ConflictType == ConflictType.OldIdVsNewId) {
					//keep "?" until world meta data is received and new global level index is prepolated
					view.chooseNewText = 
						localizationService.GetText ("ui_identityconflict_switch_to_existing", 
							_identityConflict.NewPassport.UserName, "?");
				}
			}
		}

		protected override bool IsAcceptingInput ()
		{
			return base.IsAcceptingInput() && _inputBlocked == false;
		}

		private void OnIdConflictDataAvailable (IdConflictData idConflictData)
		{
			// Only the OldIdVsNewId case shows a "?" placeholder, so only that case is updated
			// with the fetched global level index.
			if (_identityConflict != null && _identityConflict.ConflictType == ConflictType.OldIdVsNewId) {
				view.chooseNewText = 
					localizationService.GetText ("ui_identityconflict_switch_to_existing", 
						_identityConflict.NewPassport.UserName, idConflictData.newIdGlobalLevelIndex);
			}
		}

		private void OnChooseCurrentId()
		{
			if (_identityConflict == null) {
				NoConflictAvailable ();
				return;
			}

			Log.Info ("SOCIAL ID : RESOLVE CONFLICT USING CURRENT ID");
			LogPassBook (_identityConflict.CurrentPassport.ValueOr(null));
			_identityConflict.ContinueWith (_identityConflict.CurrentPassport.ValueOr(null));
			// The continue event is prefixed with this screen's id; no loading screen or input
			// block is needed for the current id.
			managedViewEvent.Dispatch (_screenId + "!Continue");
			_identityConflict = null;
		}

		private void LogPassBook (Passport passport)
		{
			Log.InfoFormat ("SOCIAL ID : PASSBOOK USER_NAME = {0}, USER_ID = {1}, PROVIDER = {2}", 
				passport.UserName, passport.UserId, passport.ProviderId);
		}

		private void OnChooseNewId()
		{
			if (_identityConflict == null) {
				NoConflictAvailable ();
				return;
			}

			// Input stays blocked until OnConflictResolutionComplete releases it, either at once
			// on failure or inside the sync callback on success.
			_inputBlocked = true;
			loadingScreenService.StartLoading ();

			Log.Info ("SOCIAL ID : RESOLVE CONFLICT USING NEW ID");
			LogPassBook (_identityConflict.NewPassport);
			// The completion callback is registered before ContinueWith, so a completion raised
			// during that call is still received.
			socialIdentityService.conflictResolutionComplete = OnConflictResolutionComplete;
			_identityConflict.ContinueWith (_identityConflict.NewPassport);
		}

		private void OnConflictResolutionComplete (IdentityResult result)
		{
			Log.Info ("SOCIAL ID : CONFLICT RESOLUTION COMPLETE -> UPDATING USER DATA");
			if (result == IdentityResult.IdentityChangedToNew || result == IdentityResult.IdentityChanged) {
				// Progress is reset before the sync so the user's world and level come from the
				// synced data.
				user.ResetProgressData ();
				// The callback uses local copies of these injected references, taken at this
				// moment.
				var managedViewEvent_ = managedViewEvent;
				var levelDataProvider_ = levelDataProvider;
				var user_ = user;
				var loadingScreenService_ = loadingScreenService;
				var initFirstSession_ = initFirstSession;
				syncUser.Dispatch (5f, () => {
					loadingScreenService_.StartLoading ();
					// The highest indexes can be -1 (see the check below), so they are clamped to
					// 0 before being set as current.
					levelDataProvider_.SetCurrentWorld (System.Math.Max (0, user_.highestWorldIndex));
					levelDataProvider_.SetCurrentLevel (System.Math.Max (0, user_.highestLevelIndex));
					managedViewEvent_.Dispatch("!Reset");
					// A user with no level played (level -1 in world 0) is sent into the first
					// session; any other user returns to a reset world map.
					if (user_.highestLevelIndex == -1 && user_.highestWorldIndex == 0) {
						initFirstSession_.Dispatch ();
					} else {
						uiState.worldMap.Reset ();
						managedViewEvent_.Dispatch ("!ShowWorldMap");
					}
					_inputBlocked = false;
				});
			} else {
				Log.Error ("SOCIAL ID : WRONG FINAL STATE AFTER USER SWITCH " + result, String.Empty);
				_inputBlocked = false;
			}

			// The callback and the conflict are cleared right away, even though a successful sync
			// finishes later.
			socialIdentityService.conflictResolutionComplete = null;
			_identityConflict = null;
		}

		private void NoConflictAvailable()
		{
			// Falls back to the world map so the player is not left on an empty conflict screen.
			Log.Error ("ID CONFLICT SCREEN SHOWN BUT NO ID CONFLICT AVAILABLE", string.Empty);
			uiState.worldMap.Reset ();
			managedViewEvent.Dispatch ("!ShowWorldMap");
		}
	}
}
