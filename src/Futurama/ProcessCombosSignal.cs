/*
 * StrangeIoC signal that passes a Combo list and a bool to listeners.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class ProcessCombosSignal : Signal<IList<Combo>, bool> { }
}
