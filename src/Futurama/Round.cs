using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The state of the running round. Random picks draw from SeededRandom, so a seeded round
    /// repeats itself.
    /// </summary>
    public class Round : IRound
    {
        private readonly Dictionary<ItemTypeId, int> _specialLengths = new Dictionary<ItemTypeId, int>();
        private readonly List<ColorId> _excludedColors = new List<ColorId>();

        public Round()
        {
            colorSpawnPercentages = new Dictionary<ColorId, int>();
            colorOrder = new List<ColorId>();
            currentPlayerType = PlayerTypeId.User;
            lastActionType = LastActionType.None;
        }

        public int maxMoves { get; set; }
        public int moves { get; set; }
        public int lastHurrahMovesPlaced { get; set; }
        public int comboMinLength { get; set; }

        /// <summary>
        /// The shortest combo that makes a special item: the smallest length set with
        /// SetSpecialLength, or int.MaxValue while none is set.
        /// </summary>
        public int specialMinLength
        {
            get
            {
                int min = int.MaxValue;
                foreach (var length in _specialLengths.Values)
                {
                    if (length < min)
                    {
                        min = length;
                    }
                }
                return min;
            }
        }

        public int cascades { get; set; }
        public int bombExplosions { get; set; }
        public GameMode gameMode { get; set; }
        public PhaseType pausedPhase { get; set; }
        public int pauseCounter { get; set; }
        public bool pausedHint { get; set; }
        public bool showHint { get; set; }
        public bool canReshuffle { get; set; }
        public int illegalMoves { get; set; }
        public bool executedPostMoveActions { get; set; }
        public IDictionary<ColorId, int> colorSpawnPercentages { get; set; }
        public IList<ColorId> colorOrder { get; set; }
        public LastActionType lastActionType { get; set; }
        public PlayerTypeId currentPlayerType { get; set; }
        public bool shouldSwitchPlayer { get; set; }

        public void SetSpecialLength(ItemTypeId typeId, int length)
        {
            _specialLengths[typeId] = length;
        }

        /// <summary>
        /// int.MaxValue for a type with no length set, so no combo makes it.
        /// </summary>
        public int GetSpecialLength(ItemTypeId typeId)
        {
            int length;
            return _specialLengths.TryGetValue(typeId, out length) ? length : int.MaxValue;
        }

        /// <summary>
        /// One of the colours in colorSpawnPercentages that is not excluded, weighted by its
        /// percentage unless ignorePercentages is set. Random when no colour is left.
        /// </summary>
        public ColorId GetRandomColor(bool ignorePercentages = false)
        {
            var percentages = new Dictionary<ColorId, int>();
            foreach (var pair in colorSpawnPercentages)
            {
                if (!_excludedColors.Contains(pair.Key))
                {
                    percentages.Add(pair.Key, pair.Value);
                }
            }
            return GetRandomItem(percentages, ColorId.Random, ignorePercentages);
        }

        /// <summary>
        /// A key picked by weight; null for an empty dictionary.
        /// </summary>
        public string GetRandomItem(IDictionary<string, int> spawnPercentages)
        {
            return GetRandomItem(spawnPercentages, null, false);
        }

        /// <summary>
        /// A key picked with a chance of its value out of the sum of all values. With
        /// ignorePercentages, or when no value is above 0, every key has the same chance.
        /// defaultValue when the dictionary is empty.
        /// </summary>
        public T GetRandomItem<T>(IDictionary<T, int> spawnPercentages, T defaultValue, bool ignorePercentages)
        {
            if (spawnPercentages.Count == 0)
            {
                return defaultValue;
            }

            int total = 0;
            foreach (var percentage in spawnPercentages.Values)
            {
                if (percentage > 0)
                {
                    total += percentage;
                }
            }

            if (ignorePercentages || total <= 0)
            {
                var keys = new List<T>(spawnPercentages.Keys);
                return keys[SeededRandom.NextInt(keys.Count)];
            }

            int pick = SeededRandom.NextInt(total);
            foreach (var pair in spawnPercentages)
            {
                if (pair.Value <= 0)
                {
                    continue;
                }
                if (pick < pair.Value)
                {
                    return pair.Key;
                }
                pick -= pair.Value;
            }
            return defaultValue;
        }

        public void AddExcludesColor(ColorId id)
        {
            if (!_excludedColors.Contains(id))
            {
                _excludedColors.Add(id);
            }
        }

        public void RemoveExcludeColor(ColorId id)
        {
            _excludedColors.Remove(id);
        }

        public void ClearExcludedColors()
        {
            _excludedColors.Clear();
        }
    }
}
