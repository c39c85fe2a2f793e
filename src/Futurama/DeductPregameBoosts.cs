using System.Collections.Generic;
using strange.extensions.command.impl;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Takes the pregame boosts applied this round from the user. It runs on the first move and
    /// again when the round is won or lost; the applied boosts are cleared here, so only the first
    /// run deducts. A boost is not deducted on its introduction level, where it is free, nor
    /// while it is unlimited, nor when the boost config does not sell it (an event's boost).
    /// </summary>
    public class DeductPregameBoosts : Command
    {
        [Inject]
        public IPregameBoost pregameBoost { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public IBoostsConfig boostsConfig { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        public override void Execute()
        {
            foreach (BoostType type in pregameBoost.executedBoosts)
            {
                if (!IsFree(type) && !IsUnlimited(type))
                {
                    BoostData data = user.GetBoostData(type);
                    data.amount--;

                    if (data.amountPurchased > 0)
                    {
                        data.amountPurchased--;
                        Count(lastRoundStatistics.purchasedBoostsUsed, type);
                    }
                }
                Count(lastRoundStatistics.boostsUsed, type);
            }

            pregameBoost.executedBoosts.Clear();
        }

        private bool IsFree(BoostType type)
        {
            BoostConfig config = boostsConfig.GetConfig(type);
            return config == null || config.introductionLevel == levelDataProvider.currentGlobalLevelIndex;
        }

        private bool IsUnlimited(BoostType type)
        {
            int endTime;
            return user.unlimitedBoostEndTimes.TryGetValue(type, out endTime) && endTime > Time.EpochTime();
        }

        private void Count(IDictionary<BoostType, int> counts, BoostType type)
        {
            int amount;
            counts.TryGetValue(type, out amount);
            counts[type] = amount + 1;
        }
    }
}
