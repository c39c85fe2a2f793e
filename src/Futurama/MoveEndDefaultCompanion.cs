/*
 * Move-end command for the default companion, which does nothing.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama {

    class MoveEndDefaultCompanion : Command {

        public override void Execute() {}
    }
}
