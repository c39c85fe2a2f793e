/*
 * Drives the boost purchase popup. RefreshView makes sure a boost type is set, falling back to
 * SuperDroneDelivery with a warning, and SetBoostType fills the view from boostsConfig.
 * SetBoostPurchaseTypeSignal can switch the type while the popup is open. _type remembers the
 * shown type for close and purchase. Both close and purchase pick "!BackToGame" or "!BackToStart"
 * from the config's context, InGame or otherwise.
 */
using UnityEngine;
using Alsanor.ThreadSafe;


namespace Alsanor.Solvovio
{
    public class BoostPurchaseMediator : ManagedMediator<IBoostPurchaseView>
    {
        
        [Inject]
        public IUser user { get; set; }

        [Inject]
        public IBoostsConfig boostsConfig { get; set; }

        [Inject]
        public BuyBoostsSignal buyBoost { get; set; }

        [Inject]
        public ResumeGameSignal resumeGame { get; set; }

        [Inject]
        public DelayedExecutionSignal delayedExecution { get; set; }

        [Inject]
        public UpdateBoostsUISignal updateBoostsUI { get; set; }

        [Inject]
        public ShowBoostBubbleSignal showBoostBubble { get; set; }

        [Inject]
        public IPregameBoost pregameBoost { get; set; }

        [Inject]
        public SetBoostPurchaseTypeSignal setBoostPurchaseType { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        /// <summary>
        /// Written only by SetBoostType, and read by OnClose and OnPurchase to look up the config.
        /// </summary>
        BoostType _type;

        protected override void WireUp()
        {
            view.onClose += OnClose;
            view.onPurchase += OnPurchase;
            setBoostPurchaseType.AddListener(SetBoostType);
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
            view.onPurchase -= OnPurchase;
            setBoostPurchaseType.RemoveListener(SetBoostType);
        }

        public override void RefreshView()
        {
            if (uiState.boostPurchase.boostType == BoostType.None)
            {
                Log.Warning("BOOST PURCHASE MEDIATOR : BOOST TYPE NOT SET");
                uiState.boostPurchase.boostType = BoostType.SuperDroneDelivery;
                // The package is reset to its default value together with the fallback type.
                uiState.boostPurchase.package = default(BoostConfig.Package);
            }
            SetBoostType(uiState.boostPurchase.boostType);
            // The appearing sound plays on every refresh, not only the first.
            audioService.Play(AudioId.PopupAppearing);
        }

        void SetBoostType(BoostType type)
        {
            _type = type;
            var boostConfig = boostsConfig.GetConfig(type);

            view.captionText = localizationService.GetText($"boosts_description_{type}");
            view.titleText = localizationService.GetText($"boosts_buy_title_{type}");
            string buyText = localizationService.GetText("ui_boost_buy");
            
            // The shared "ui_boost_buy" label goes onto every package.
            view.SetPackages(boostConfig.packages, buyText, type);
            view.type = type;
        }

        void OnClose()
        {
            // Copied to a local so the delayed lambda uses the instance captured now.
            var resumeGame_ = resumeGame;
            IfAcceptingInput(() =>
            {
                if (boostsConfig.GetConfig(_type).context == BoostContext.InGame)
                {
                    // The game resumes 0.2 s after this, while navigation back to the game is
                    // dispatched immediately.
                    delayedExecution.Dispatch(0.2f, () => resumeGame_.Dispatch());
                    managedViewEvent.Dispatch("!BackToGame");
                }
                else
                {
                    managedViewEvent.Dispatch("!BackToStart");
                }
            });
        }

        void OnPurchase(int index)
        {
            // The input gate here is an early return rather than an IfAcceptingInput wrapper.
            if (!IsAcceptingInput())
                return;

            // Locals capture the current services, so the completion callback does not depend on
            // this mediator's properties when it runs later.
            var showBoostBubble_ = showBoostBubble;
            var updateBoostsUI_ = updateBoostsUI;
            var managedViewEvent_ = managedViewEvent;
            var delayedExecution_ = delayedExecution;
            var audioService_ = audioService;
            
            
            var type = _type;
            var context = boostsConfig.GetConfig(_type).context;
            // The index comes from the package card's position in the view and must be within
            // packages, or the array access throws.
            var package = boostsConfig.GetConfig(_type).packages[index];

            // The callback plays the spend sound and navigates back. When it runs is up to the
            // BuyBoostsSignal handler.
            buyBoost.Dispatch(true, () =>
            {
                audioService_.Play(AudioId.SpendCurrency);

                if (context == BoostContext.InGame)
                {
                    updateBoostsUI_.Dispatch(type);
                    // The boost bubble appears 0.2 s after the boost UI update.
                    delayedExecution_.Dispatch(0.2f, () => showBoostBubble_.Dispatch(true, type));
                    managedViewEvent_.Dispatch("!BackToGame");
                }
                else
                {
                    // The Contains check keeps activatedBoosts free of duplicates. pregameBoost is
                    // read when the callback runs, not captured.
                    if (!pregameBoost.activatedBoosts.Contains(type))
                    {
                        pregameBoost.activatedBoosts.Add(type);
                    }
                    
                    managedViewEvent_.Dispatch("!BackToStart");
                }
            }, _type, package);
 
        }
    }
}
