/*
 * Signal carrying an ObjectiveScored type, an entity and a ReturnValue<ObjectiveScored> holder.
 */
using strange.extensions.signal.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class CreateObjectiveScoredSignal
            : Signal<ObjectiveScored.Type, Entity, ReturnValue<ObjectiveScored>> { }
}
