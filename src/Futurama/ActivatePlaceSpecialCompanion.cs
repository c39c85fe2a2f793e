using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Base of the companions that put a special item on the tapped tile. The tile must carry a
    /// colour. The item there is handed to HandleOldItem and then to InitSpecial; the factory's
    /// Init methods reset an entity before building it, so InitSpecial may rebuild the old item
    /// in place.
    /// </summary>
    public abstract class ActivatePlaceSpecialCompanion : ActivateCompanion
    {
        [Inject]
        public IItemFactory itemFactory { get; set; }

        public override void Execute()
        {
            if (HasColor(activatedIndex))
            {
                Entity item = board.GetItemAt(LayerId.Items, activatedIndex);
                HandleOldItem(item, activatedIndex);
                InitSpecial(item, activatedIndex);

                ActivatedCompanion();
                EnterRenderCompanionActivation();
            }
        }

        protected abstract void InitSpecial(Entity item, int index);

        /// <summary>
        /// By default the old item is simply replaced by the special.
        /// </summary>
        protected virtual void HandleOldItem(Entity item, int index)
        {
        }
    }
}
