using System.Collections.Generic;
using Entitas;
using System;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The in-round boost the player is using: its type, the board cells picked for it, and the
    /// boost item while its effect plays. Activate, HandleInput and AcceptAction pass the
    /// player's steps on to the commands of the boost type.
    /// </summary>
    public class Boost : IBoost
    {
        [Inject]
        public ActivateTileClearBoostSignal activateTileClearBoost { get; set; }

        [Inject]
        public ActivateItemSwapBoostSignal activateItemSwapBoost { get; set; }

        [Inject]
        public ActivateBoostWithoutInputSignal activateBoostWithoutInput { get; set; }

        [Inject]
        public HandleTileClearBoostSignal handleTileClearBoost { get; set; }

        [Inject]
        public HandleItemSwapBoostSignal handleItemSwapBoost { get; set; }

        [Inject]
        public HandleBoostWithoutInputSignal handleBoostWithoutInput { get; set; }

        [Inject]
        public AcceptHailstormBoostSignal acceptHailstormBoost { get; set; }

        [Inject]
        public AcceptTileClearBoostSignal acceptTileClearBoost { get; set; }

        [Inject]
        public AcceptSuperDroneDeliveryBoostSignal acceptSuperDroneDeliveryBoost { get; set; }

        [Inject]
        public ITutorial tutorial { get; set; }

        public event Action onSelectionChange = () => {};

        private IDictionary<BoostType, BoostInfo> _info;

        private readonly List<int> _selectedIndices = new List<int>();

        /// <summary>
        /// Tile clear takes one cell and item swap two; hailstorm and super drone delivery take
        /// none and wait for the accept button.
        /// </summary>
        public Boost()
        {
            _info = new Dictionary<BoostType, BoostInfo>
            {
                { BoostType.TileClear, new BoostInfo { requiredSelections = 1 } },
                { BoostType.ItemSwap, new BoostInfo { requiredSelections = 2 } },
                { BoostType.Hailstorm, new BoostInfo { requiredSelections = 0 } },
                { BoostType.SuperDroneDelivery, new BoostInfo { requiredSelections = 0 } }
            };
        }

        public IDictionary<BoostType, BoostInfo> info
        {
            set { _info = value; }
        }

        public IEnumerator<int> selectedIndices
        {
            get { return _selectedIndices.GetEnumerator(); }
        }

        public bool isInputComplete
        {
            get { return currentInfo != null && _selectedIndices.Count >= currentInfo.requiredSelections; }
        }

        public BoostInfo currentInfo
        {
            get
            {
                BoostInfo boostInfo;
                _info.TryGetValue(type, out boostInfo);
                return boostInfo;
            }
        }

        public BoostType type { get; private set; }

        public bool isFree { get; private set; }

        public Entity item { get; set; }

        public void Activate(BoostType type)
        {
            this.type = type;
            // Decided now, while the step that made the button free is current: the press moves
            // the tutorial on before the boost is used.
            TutorialStep step = tutorial.GetCurrentStep();
            isFree = step != null && step.freeBoost == type;
            _selectedIndices.Clear();
            onSelectionChange();

            switch (type)
            {
                case BoostType.TileClear:
                    activateTileClearBoost.Dispatch();
                    break;
                case BoostType.ItemSwap:
                    activateItemSwapBoost.Dispatch();
                    break;
                default:
                    activateBoostWithoutInput.Dispatch();
                    break;
            }
        }

        /// <summary>
        /// A tap on board cell index while the boost is active.
        /// </summary>
        public void HandleInput(int index)
        {
            switch (type)
            {
                case BoostType.TileClear:
                    handleTileClearBoost.Dispatch(index);
                    break;
                case BoostType.ItemSwap:
                    handleItemSwapBoost.Dispatch(index);
                    break;
                default:
                    handleBoostWithoutInput.Dispatch(index);
                    break;
            }
        }

        public void AddInput(int index)
        {
            if (_selectedIndices.Contains(index) == false)
            {
                _selectedIndices.Add(index);
            }
            onSelectionChange();
        }

        public void RemoveInput(int index)
        {
            _selectedIndices.Remove(index);
            onSelectionChange();
        }

        public bool IsSelected(int index)
        {
            return _selectedIndices.Contains(index);
        }

        /// <summary>
        /// Item swap has no accept step: it swaps as soon as its second cell is picked.
        /// </summary>
        public void AcceptAction()
        {
            switch (type)
            {
                case BoostType.TileClear:
                    acceptTileClearBoost.Dispatch();
                    break;
                case BoostType.Hailstorm:
                    acceptHailstormBoost.Dispatch();
                    break;
                case BoostType.SuperDroneDelivery:
                    acceptSuperDroneDeliveryBoost.Dispatch();
                    break;
            }
        }

        /// <summary>
        /// The selected cell at position index, in the order they were picked.
        /// </summary>
        public int GetSelectionAt(int index)
        {
            return _selectedIndices[index];
        }

        /// <summary>
        /// Ends the boost's use: no type and no selection. The boost item stays until its
        /// rendering has finished.
        /// </summary>
        public void Reset()
        {
            type = BoostType.None;
            _selectedIndices.Clear();
            onSelectionChange();
        }
    }
}
