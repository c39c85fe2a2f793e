using System.Collections.Generic;
using Entitas;
using System;

namespace Alsanor.Futurama
{
    public interface IBoost
    {
        event System.Action onSelectionChange;

        /// <summary>
        /// info is write-only; currentInfo is the only read path for boost data here.
        /// </summary>
        IDictionary<BoostType, BoostInfo> info { set; }

        /// <summary>
        /// An IEnumerator is forward-only, so once a consumer has advanced it, it cannot restart
        /// without Reset support.
        /// </summary>
        IEnumerator<int> selectedIndices { get; }

        bool isInputComplete { get; }

        BoostInfo currentInfo { get; }

        BoostType type { get; }

        /// <summary>
        /// Whether the tutorial step gave the boost for free when its button activated it.
        /// </summary>
        bool isFree { get; }

        void Activate(BoostType type);

        void HandleInput(int index);
        void AddInput(int index);
        void RemoveInput(int index);

        bool IsSelected(int index);
        void AcceptAction();

        int GetSelectionAt(int index);

        void Reset();

        Entity item { get; set; }
    }
}
