/*
 * After the magneto animation ends, dispatches the request to find and dissolve combos on the
 * board, passing true.
 */
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class HandleMagnetoAnimationDone : Command
    {

        [Inject]
        public FindAndDissolveCombosSignal findAndDissolveCombos {
            get;
            set;
        }
        public override void Execute()
        {
            findAndDissolveCombos.Dispatch(true);
        }

    }
}
