using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The winning conditions of the round, copied from the level, and how far the player is
    /// with them, read from the round stats.
    /// </summary>
    public class Objectives : IObjectives
    {
        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public IRoundStats roundStats { get; set; }

        public IDictionary<ItemTypeId, int> typeWinningConditions { get; set; }
        public IList<ColorWinningCondition> colorWinningConditions { get; set; }

        [PostConstruct]
        public void Init()
        {
            typeWinningConditions = new Dictionary<ItemTypeId, int>(level.typeWinningConditions);
            colorWinningConditions = new List<ColorWinningCondition>(level.colorWinningConditions);
        }

        public bool IsObjective(ItemTypeId id)
        {
            return typeWinningConditions.ContainsKey(id);
        }

        public bool IsObjective(ColorId id)
        {
            foreach (var condition in colorWinningConditions)
            {
                if (condition.colors.Contains(id))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when every type and colour condition has its amount collected. A level without
        /// conditions (a boss battle) is never won through them.
        /// </summary>
        public bool allObjectivesFullfilled
        {
            get
            {
                if (typeWinningConditions.Count == 0 && colorWinningConditions.Count == 0)
                {
                    return false;
                }
                var progress = GetProgress();
                return progress.amountCollected >= progress.amountRequired;
            }
        }

        /// <summary>
        /// The amounts of all conditions added up; each condition adds at most its own amount.
        /// </summary>
        public IObjectiveProgress GetProgress()
        {
            int collected = 0;
            int required = 0;
            foreach (var condition in typeWinningConditions)
            {
                collected += System.Math.Min(roundStats.GetAmountCollected(condition.Key), condition.Value);
                required += condition.Value;
            }
            foreach (var condition in colorWinningConditions)
            {
                collected += System.Math.Min(roundStats.GetAmountCollected(condition.colors), condition.amount);
                required += condition.amount;
            }
            return new ObjectiveProgress(collected, required);
        }
    }
}
