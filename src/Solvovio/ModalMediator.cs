/*
 * Mediator for modal story dialogs. RefreshView turns the modal data in the UI state into
 * localized view steps, and OnShow shows the dialog only when story mode is on and this modal has
 * not been seen in the current world. Otherwise it finishes at once. Finishing marks and saves the
 * modal as seen, tracks a funnel event and then runs the stored callback or sends the continue
 * action.
 */
using Alsanor.Foundation.SocialValidation.Senders;
using main;
using Alsanor.Foundation.SocialValidation;

namespace Alsanor.Solvovio
{
	public class ModalMediator : ManagedMediator<IModalView>
	{
        [Inject]
        public IUser         user                     { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider   { get; set; }
        
        [Inject]
        public SaveUserSignal    saveUser             { get; set; }
        
        [Inject]
        public TrackFunnelSignal trackFunnel          { get; set; }

        [Inject]
        public IUIState          uiState              { get; set; }
        
        protected override void WireUp()
		{
		    // Event handlers added here are removed in TearDown, so the pair must stay symmetric.
		    view.SetSkipText(localizationService.GetText("ui_skip"));
            view.dialogFinishedAction += OnFinished;
            view.onNext += OnNext;
            view.onRemoveModal += OnRemoveModal;
		}

		protected override void TearDown()
		{
			view.dialogFinishedAction -= OnFinished;
            view.onNext -= OnNext;
            view.onRemoveModal -= OnRemoveModal;
        }

	    public override void RefreshView()
		{
			// Without modal data nothing is built and the view keeps its previous dialog.
			if (!Log.Assert(uiState.modal.modalData != null, "MODAL SCREEN CALLED WITHOUT VALID MODAL DATA",string.Empty)) return;
			
			var steps        = uiState.modal.modalData.steps;
			var viewSteps    = new System.Collections.Generic.List<ModalView.ModalDialogViewData>();
            // Step numbers in localization keys start at 1, giving keys such as worldId +
            // "_modal4_step1" for the first step of modal 4.
            var i            = 1;
			var currentLevel = levelDataProvider.currentLevel;
		    // The level's character id is turned into its lowercased enum name so it can be
		    // compared with each step's character key.
		    var characterId  = ((CharacterId) currentLevel.characterId).ToString().ToLowerInvariant();
            foreach (var step in steps)
			{
                var viewStep = new ModalView.ModalDialogViewData
                {
                    text          = localizationService.GetText(uiState.modal.worldId + "_modal" + uiState.modal.modalData.id + "_step" + i),
                    character     = step.character,
                    characterName = localizationService.GetText("character_" + step.character),
                    expression    = step.expression,
                    skin          = step.character == characterId ? currentLevel.characterSkin : string.Empty
                };
				
                viewSteps.Add(viewStep);
            
                ++i;
			}
		    
            view.InitializeDialog(viewSteps);

		}
		
		protected override void OnShow()
		{
            if (Log.Assert(uiState.modal.modalData != null, "MODAL SCREEN CALLED WITHOUT VALID MODAL DATA", string.Empty))
            {
                // A modal already seen in this world, or any modal with story mode off, skips the
                // display and completes at once, so the callback or continue still runs.
                if (user.hasStoryEnabled && !user.progressMarkers.IsModalSet(levelDataProvider.currentWorldIndex, uiState.modal.modalData))
                {
                    base.OnShow();
                }
                else
                {
                    Log.Info("Model already viewed before!");
                    OnFinished();
                }
            }
            else
            {
                OnFinished();
            }
		}

        private void OnNext()
        {
            audioService.Play(AudioId.ModalNextBubble);
        }

	    private void OnRemoveModal()
	    {
            audioService.Play(AudioId.ModalFinished);
        }

        private void OnFinished()
        {
            // The seen marker is stored and saved only once; later calls just track and continue.
            if (uiState.modal.modalData != null && !user.progressMarkers.IsModalSet(levelDataProvider.currentWorldIndex, uiState.modal.modalData))
            {
                user.progressMarkers.AddModal(levelDataProvider.currentWorldIndex, uiState.modal.modalData);
                bool shouldSaveLater = false;
                // Passes false to the save signal, while the notification bubble passes true.
                saveUser.Dispatch(shouldSaveLater);
            }

            TrackFunnel();

            // A callback in the UI state replaces the default continue action.
            if (uiState.modal.callback != null)
            {
                uiState.modal.callback();
            }
            else
            {
                managedViewEvent.Dispatch(Common.ReservedViewActions.Continue);
            }
        }

        private void TrackFunnel()
        {
            if (uiState.modal != null && uiState.modal.modalData != null)
            {
                int globalLevelIndex = levelDataProvider.currentGlobalLevelIndex;
                // Funnel index is the global level index times 100 minus 2, for example level 7
                // gives 698, and the name becomes "modal_7_" plus the modal id.
                int levelFunnelIndex = (globalLevelIndex * 100) - 2 ;
                string levelFunnelName = "modal_" + globalLevelIndex + "_" + uiState.modal.modalData.id;
                trackFunnel.Dispatch(levelFunnelIndex, levelFunnelName);
            }
        }
	}
}
