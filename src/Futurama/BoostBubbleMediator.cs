/*
 * Drives the boost bubble. On ShowBoostBubble it shows or hides the bubble; when shown, it
 * activates the chosen boost and fills in the layout and localized texts. The bubble's cancel,
 * accept and info buttons are turned into audio, boost, tutorial and managed-view signals.
 * _boostType keeps the last shown type so the info button can report it.
 */
using Alsanor.Strange.Mediators;
using UnityEngine.UI;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class BoostBubbleMediator : Mediator<IBoostBubbleView>
    {
        #region Injections
        [Inject] public ShowBoostBubbleSignal          showBoostBubble { get; set; }
        [Inject] public IBoost                         boost { get; set; }
        [Inject] public ILocalizationService           localizationService { get; set; }
        [Inject] public EnterReceivingInputSignal      enterReceivingInput { get; set; }
        [Inject] public ResetBoostSelectionSignal      resetBoostSelection { get; set; }
        [Inject] public ITutorial                      tutorial { get; set; }
        [Inject] public AdvanceTutorialSignal          advanceTutorial { get; set; }
        [Inject] public IAudioService                  audioService { get; set; }
        [Inject] public ManagedViewEventSignal         managedViewEvent { get; set; }
        [Inject] public IUIState                       uiState { get; set; }
        #endregion
        #region Members
        private BoostType _boostType;
        #endregion

        #region Mediator callbacs
        public override void OnRegister()
        {
            showBoostBubble.AddListener(ShowBoostBubble);
            view.cancelBoost += OnCancel;
            view.acceptBoost += OnAccept;
            view.showBoostInfo += OnShowInfo;
            base.OnRegister();
            // The bubble is synced with the current boost at once, and stays hidden when the type
            // is None.
            ShowBoostBubble(boost.type != BoostType.None, boost.type);
        }

        public override void OnRemove()
        {
            showBoostBubble.RemoveListener(ShowBoostBubble);
            view.cancelBoost -= OnCancel;
            view.acceptBoost -= OnAccept;
            view.showBoostInfo -= OnShowInfo;
            base.OnRemove();
        }
        #endregion

        private void ShowBoostBubble(bool visible, BoostType type)
        {
            view.SetVisibility(visible);
            if (visible)
            {
                _boostType = type;
                // The layout and the info key read boost.type and currentInfo after Activate, not
                // the type argument.
                boost.Activate(type);
                // A selection is required only when the activated boost needs at least one
                // selection.
                bool selectionRequired = boost.currentInfo.requiredSelections > 0;
                view.SetLayout(boost.type, selectionRequired);

                // The localization key is "boosts_info_" followed by the BoostType's enum name.
                string infoTextKey = "boosts_info_" + boost.type;
                view.infoBubbleText = localizationService.GetText(infoTextKey);

                view.buttonLabelText = localizationService.GetText("ui_boost_bubble_button");
            }
        }

        private void OnCancel()
        {
            audioService.Play(AudioId.NegativeButton);
            resetBoostSelection.Dispatch();
            enterReceivingInput.Dispatch();
            // The tutorial is rewound only when a current step exists and that step does not
            // repeat endlessly.
            if (tutorial.GetCurrentStep() != null && !tutorial.GetCurrentStep().repeatEndless){
                tutorial.DecrementStep();
                tutorial.DecrementStep();
                advanceTutorial.Dispatch();
            }
        }

        private void OnAccept()
        {
			boost.AcceptAction();
            advanceTutorial.Dispatch();
		}

        private void OnShowInfo()
        {
            // The type is written to the shared UI state before the event is dispatched.
            uiState.boostInfo.boostType = _boostType;
            managedViewEvent.Dispatch("!ShowBoostInfo");
        }
    }
}
