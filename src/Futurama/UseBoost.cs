using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Base of the commands that carry out an in-round boost: they spend it, create the boost
    /// item whose event starts the boost's effect, and end the boost's use.
    /// </summary>
    public abstract class UseBoost : Command
    {
        [Inject]
        public IBoost boost { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public IEntityCache entityCache { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        [Inject]
        public UpdateBoostsUISignal updateBoostsUI { get; set; }

        [Inject]
        public PlayBoostTubeTriggerAnimationSignal playBoostTubeTriggerAnimation { get; set; }

        [Inject]
        public ShowBoostBubbleSignal showBoostBubble { get; set; }

        /// <summary>
        /// Takes one boost from the user, unless the boost is unlimited right now or the tutorial
        /// step gave it for free when its button activated it. Every use is counted in boostsUsed;
        /// one taken from the bought ones is also counted in purchasedBoostsUsed.
        /// </summary>
        protected void SpendBoost(BoostType type)
        {
            if (!boost.isFree && !IsUnlimited(type))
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

            updateBoostsUI.Dispatch(type);
            playBoostTubeTriggerAnimation.Dispatch(type);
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

        /// <summary>
        /// The item that stands for the boost on the board while its effect plays.
        /// </summary>
        protected Entity CreateBoostItem()
        {
            Entity item = entityCache.CreateEntity();
            itemFactory.InitBoostItem(item);
            boost.item = item;
            return item;
        }

        /// <summary>
        /// An event on the boost item; its view starts one effect with the event's options.
        /// </summary>
        protected void AddEffect(Entity item, ItemEventId eventId, IDictionary<string, object> options)
        {
            ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
            ItemEvents.Event eventData = new ItemEvents.Event
            {
                id = eventId,
                options = options
            };
            itemEvents.events.Add(eventData);
        }

        /// <summary>
        /// Holds back the views of the items at index until the effect reaches them.
        /// </summary>
        protected void DelayItems(int index, float delay)
        {
            foreach (Entity item in board.GetItemsAt(index))
            {
                Delay baseDelay = item.EnsureComponent<Delay>(CId.ItemEventsBaseDelay);
                baseDelay.delay = System.Math.Max(baseDelay.delay, delay);
            }
        }

        /// <summary>
        /// The boost is used up: the bubble closes, the boost has no type or selection, and the
        /// move ends once the board settles.
        /// </summary>
        protected void EndBoost()
        {
            round.lastActionType = LastActionType.UseBoost;
            boost.Reset();
            showBoostBubble.Dispatch(false, BoostType.None);
        }
    }
}
