/*
 * Activates the companion with no board effect, only marking it activated and entering the render
 * phase.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{

    public class ActivateDefaultCompanion : ActivateCompanion
    {

        public override void Execute()
        {
            ActivatedCompanion();
            EnterRenderCompanionActivation();
        }
    }
}
