/*
 * After a swap, counts down the companion's remaining moves and charges it by the base charge from
 * settings.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    class PostSwapCompanion : Command
    {
        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        public override void Execute()
        {
            DecreaseRemainingMoves();
            companion.Charge(settings.companionBaseCharge);
        }

        protected void DecreaseRemainingMoves()
        {
            // The count stops at zero and is never made negative, but the charge is still applied.
            if(companion.remainingMoves > 0) {
                companion.remainingMoves--;
            }
        }
    }
}
