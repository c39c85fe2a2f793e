/*
 * Unique Entitas round component: move counts and limits, combo and special lengths, cascade and
 * explosion counters, pause and hint state, reshuffle and player-switch flags, color spawn weights
 * and order, and helpers for random colors and items.
 */
using Entitas;
using Entitas.CodeGenerator;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    [SingleEntity, Unique]
    public interface IRound
    {
        int maxMoves { get; set; }
        int moves { get; set; }
        int lastHurrahMovesPlaced { get; set; }
        int comboMinLength { get; set; }
        /// <summary>
        /// specialMinLength has no setter; per-type lengths go through SetSpecialLength and
        /// GetSpecialLength instead.
        /// </summary>
        int specialMinLength { get;}
        int cascades { get; set; }
        int bombExplosions { get; set; }
        GameMode gameMode { get; set; }
        PhaseType pausedPhase { get; set; }
        int pauseCounter { get; set; }
        bool pausedHint { get; set; }
        bool showHint { get; set; }
        bool canReshuffle { get; set; }
        int illegalMoves { get; set; }
        bool executedPostMoveActions { get; set; }
        IDictionary<ColorId, int> colorSpawnPercentages { get; set; }
        IList<ColorId> colorOrder { get; set; }
        LastActionType lastActionType { get; set; }
        PlayerTypeId currentPlayerType { get; set; }
        bool shouldSwitchPlayer { get; set; }
        void SetSpecialLength(ItemTypeId typeId, int length);
        int GetSpecialLength(ItemTypeId typeId);
        ColorId GetRandomColor(bool ignorePercentages = false);
        string GetRandomItem(IDictionary<string, int> spawnPercentages);
        /// <summary>
        /// The generic overload takes int weights per key, a default value and an ignorePercentages
        /// flag, while the string overload takes only the weights.
        /// </summary>
        T GetRandomItem<T>(IDictionary<T, int> spawnPercentages, T defaultValue, bool ignorePercentages);
        /// <summary>
        /// Excluded colors are added or removed one at a time, or all cleared at once.
        /// </summary>
        void AddExcludesColor(ColorId id);
        void RemoveExcludeColor(ColorId id);
        void ClearExcludedColors();
    }
}
