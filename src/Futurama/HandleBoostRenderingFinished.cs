using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The boost's effect has played: the boost item goes, and the items the boost hit are
    /// handled as after any move.
    /// </summary>
    public class HandleBoostRenderingFinished : Command
    {
        [Inject]
        public IBoost boost { get; set; }

        [Inject]
        public IItemFactory itemFactory { get; set; }

        [Inject]
        public IEntityCache entityCache { get; set; }

        [Inject]
        public EnterHandleItemsSignal enterHandleItems { get; set; }

        public override void Execute()
        {
            itemFactory.Reset(boost.item);
            entityCache.DestroyEntity(boost.item);
            boost.item = null;

            enterHandleItems.Dispatch();
        }
    }
}
