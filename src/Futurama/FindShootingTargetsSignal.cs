/*
 * Signal carrying an int list and FindShootingTargets.Arguments to its listeners.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class FindShootingTargetsSignal : Signal<List<int>, FindShootingTargets.Arguments> { }
}
