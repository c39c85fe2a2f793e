/*
 * Signal carrying an Entity and RemoveAndScoreItem.Options to its listeners.
 */
using strange.extensions.signal.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class RemoveAndScoreItemSignal : Signal<Entity, RemoveAndScoreItem.Options> { }
}
