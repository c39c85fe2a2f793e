/*
 * Declares a ship carousel view. Setup supplies the ship data and the current ship, MoveLeft and
 * MoveRight scroll the carousel, and events report navigation, closing and selection.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IShipSelectorView : IWireableView
    {
        event Action onNext;

        event Action onPrevious;

        event Action onClose;

        event Action<ShipId> onSelect;

        string titleText { set; }

        void Setup(List<ShipSelectorView.ShipViewData> shipData, ShipId currentShip);

        void MoveRight();

        void MoveLeft();

        void PrepareHide();
    }
}
