/*
 * StrangeIoC signal that passes an IList of Entitas entities to listeners.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class HandleDroppingSignal : Signal<IList<Entity>> { }
}
