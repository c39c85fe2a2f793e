/*
 * StrangeIoC signal that passes a list of Entitas entities to listeners.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class AnimateReshuffleSignal : Signal<List<Entity>> { }
}
