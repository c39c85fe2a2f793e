/*
 * Feeds the ship selector carousel. RefreshView builds an entry for each ship the user can unlock,
 * marks unlocked and equipped skins, and repeats the list to at least seven entries. Next and
 * previous move a wrapped index and the carousel. Select closes on the equipped ship, equips an
 * unlocked one, or sends the user to collections for a locked one. Closing hides the view, fades
 * in world-map music, marks it as animating out, and dispatches the close event from the loading
 * screen's callback. Input handlers act only while IsAcceptingInput holds.
 */
namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using UnityEngine;

    public class ShipSelectorMediator : ManagedMediator<IShipSelectorView>
    {
        #region Private properties
        /// <summary>
        /// An index into ships.shipsData, not into the padded view list; RefreshView sets it to the
        /// equipped skin's position.
        /// </summary>
        private int _currentShipIndex;
        #endregion

        #region Injection
        [Inject] public ILoadingScreenService loadingScreen            { get; set; }
        [Inject] public ITrackingService trackingService               { get; set; }
        [Inject] public IUser user                                     { get; set; }
        [Inject] public SaveUserSignal saveUser                        { get; set; }
        [Inject] public IShips ships                                   { get; set; }
        [Inject] public ICollections collections                       { get; set; }
        [Inject] public ShowCollectionsSignal showCollections          { get; set; }
        [Inject] public IFacebookService facebookService               { get; set; }
        [Inject] public IUIState uiState                               { get; set; }
        #endregion
        
        #region Life-cycle
        public override void OnRegister()
        {
            base.OnRegister();
            
            view.onClose                        += OnClosePressed;
            view.onNext                         += OnNext;
            view.onPrevious                     += OnPrevious;
            view.onSelect                       += OnSelect;
            // Re-runs RefreshView on each Facebook login.
            facebookService.onLogin             += RefreshView;
        }

        public override void OnRemove()
        {
            base.OnRemove();

            view.onClose                        -= OnClosePressed;
            view.onNext                         -= OnNext;
            view.onPrevious                     -= OnPrevious;
            view.onSelect                       -= OnSelect;
            facebookService.onLogin             -= RefreshView;
        }
        #endregion

        #region View Observers
        
        public override void RefreshView()
        {
            var count = ships.shipsData.Count;
            var shipList = new List<ShipSelectorView.ShipViewData>(count);
            for (int i = 0; i < count; i++)
            {
                // Ships that fail the unlock check are left out of the list, but indices still
                // count them, since i runs over all of shipsData.
                if (!IsShipUnlockable(ships.shipsData[i])) continue;

                var shipId = ships.shipsData[i].shipId;
                var unlockType = ships.shipsData[i].unlockType;

                // If the equipped skin is filtered out, _currentShipIndex keeps its previous
                // value.
                if (user.shipData.currentShipSkin == shipId)
                {
                    _currentShipIndex = i;
                }

                var shipUnlocked = user.shipData.unlockedShipSkins.Contains(shipId);
                var shipSelected = user.shipData.currentShipSkin == shipId;
                // The name key comes from the ship id, lowercased; for example, ShipId.HotRod
                // gives "ui_ship_selector_ship_name_hotrod".
                shipList.Add(new ShipSelectorView.ShipViewData
                { 
                    shipSkin = shipId,
                    unlocked = shipUnlocked, 
                    selected = shipSelected,
                    unlockType = unlockType,
                    shipNameText = localizationService.GetText($"ui_ship_selector_ship_name_{shipId}".ToLower()),
                    shipUnlockInfoText = GetUnlockText(ships.shipsData[i]),
                    buttonText = GetButtonText(shipId, shipUnlocked, shipSelected)
                });
            }
            // The filtered list is copied and appended whole until there are at least 7 entries,
            // so 3 ships grow to 6 and then 9. At least one ship must pass the filter, because an
            // empty list never grows.
            var additionalShipList = new List<ShipSelectorView.ShipViewData>(shipList);
            while (shipList.Count < 7)
            {
                shipList.AddRange(additionalShipList);
            }
            view.Setup(shipList, user.shipData.currentShipSkin);
            view.titleText = localizationService.GetText("ui_ship_selector_title");
            base.RefreshView();
        }

        private string GetUnlockText(Ships.ShipData shipData)
        {
            // The key uses the unlock type's name, lowercased; for example, Collections gives
            // "ui_ship_selector_unlock_info_collections".
            var localizationString = $"ui_ship_selector_unlock_info_{shipData.unlockType}".ToLower();
            string unlockInfo = string.Empty;
            switch (shipData.unlockType)
            {
                case Ships.UnlockType.Collections:
                    // For collection unlocks, the localized collection name is passed as a format
                    // argument to the info text.
                    var collectionName = localizationService.GetText("ui_collection_name_"+shipData.collectionId);
                    unlockInfo = localizationService.GetText(localizationString, collectionName);
                    break;
                default:
                    unlockInfo = localizationService.GetText(localizationString);
                    break;
            }
            return unlockInfo;
        }

        /// <summary>
        /// Locked comes before selected: a locked ship gets the cards label, an unlocked equipped
        /// ship the equipped label, and any other the select label.
        /// </summary>
        private string GetButtonText(ShipId shipSkin, bool unlocked, bool selected)
        {
            string localizationString = "ui_ship_selector_select_button";
            if (!unlocked)
            {
                localizationString = "ui_ship_selector_cards_button";
            }
            else if(selected)
            {
                localizationString = "ui_ship_selector_equipped_button";
            }
            return localizationService.GetText(localizationString);
        }

        /// <summary>
        /// Only Collections-type ships are gated. They need a collection that exists and a
        /// highestWorldLevel of at least its unlockWorldLevel; all other types pass.
        /// </summary>
        private bool IsShipUnlockable(Ships.ShipData shipData)
        {
            bool unlockable = true;
            switch (shipData.unlockType)
            {
                case Ships.UnlockType.Collections:
                    var collection = collections.GetCollection(shipData.collectionId);
                    unlockable = collection != null && user.highestWorldLevel >= collection.unlockWorldLevel;
                    break;
                default:
                    break;
            }
            return unlockable;
        }
        #endregion

        #region Event Listeners
        private void OnNext()
        {
            if (IsAcceptingInput())
            {
                var count = ships.shipsData.Count;
                // Wraps over the full ship count; with 5 ships, index 4 becomes 0. Next moves the
                // carousel left.
                _currentShipIndex = (_currentShipIndex + 1)%count;
                view.MoveLeft();
            }
        }

        private void OnPrevious()
        {
            if (IsAcceptingInput())
            {
                var count = ships.shipsData.Count;
                // Adding count keeps the result non-negative; with 5 ships, index 0 becomes 4.
                _currentShipIndex = (_currentShipIndex - 1 + count) % count;
                view.MoveRight();
            }
        }

        private void OnSelect(ShipId shipId)
        {
            if (IsAcceptingInput())
            {
                if (shipId == user.shipData.currentShipSkin)
                {
                    OnClosePressed();
                }
                else if (user.shipData.unlockedShipSkins.Contains(shipId))
                {
                    SelectShip(shipId);
                }
                else
                {
                    // Hides the view, records the ship selector as the referral, then opens
                    // collections; unlike Close, it leaves _viewState alone.
                    view.PrepareHide();
                    uiState.collections.referralCollections = UIState.Collections.Referral.ShipSelector;
                    showCollections.Dispatch();
                }
            }
        }

        private void OnFacebookLogin()
        {
            Log.Debug("OnFacebookLogin");
            user.shipData.currentShipSkin = ShipId.HotRod;
            RefreshView();
        }

        /// <summary>
        /// Sets the skin, redraws, tracks with the unlocked count, saves without animation, and
        /// then closes.
        /// </summary>
        private void SelectShip(ShipId shipId)
        {
            user.shipData.currentShipSkin = shipId;
            RefreshView();
            TrackSelectShip(shipId, user.shipData.unlockedShipSkins.Count);
            var animate = false;
            saveUser.Dispatch(animate);
            Close();
        }

        private void OnClosePressed()
        {
            // The close action runs through the base helper only while input is accepted, and is
            // tracked with the number of unlocked skins.
            IfAcceptingInput(() =>
            {
                TrackClose(user.shipData.unlockedShipSkins.Count);
                Close();
            });
        }

        protected override void OnBackButtonPressed()
        {
            OnClosePressed();
        }

        private void Close()
        {
            view.PrepareHide();
            audioService.FadeIn(MusicStreamId.WorldMap);
            _viewState = UIFlow.ViewState.AnimatingOut;
            // The callback captures this local signal rather than the mediator.
            var managedViewEvent_ = this.managedViewEvent;
            // The "!Close" event is dispatched from the loading screen's callback, not
            // immediately.
            this.loadingScreen.StartLoading(() => { managedViewEvent_.Dispatch("!Close"); });
        }

        private void TrackClose(int shipsUnlockedCount)
        {
            // The tracking payload puts the action name in st1 and the unlocked-skin count in ei1;
            // selection also adds the ship id name in st2.
            var parameters = new Dictionary<string, object>
            {
                {"st1", "Close"},
                {"ei1", shipsUnlockedCount}
            };
            trackingService.TrackEvent("Ship", parameters);
        }

        private void TrackSelectShip(ShipId shipId, int shipsUnlockedCount)
        {
            var parameters = new Dictionary<string, object>
            {
                {"st1", "Select"},
                {"st2", shipId.ToString()},
                {"ei1", shipsUnlockedCount}
            };
            trackingService.TrackEvent("Ship", parameters);
        }
        #endregion

    }
}
