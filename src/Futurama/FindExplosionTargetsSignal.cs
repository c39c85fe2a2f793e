/*
 * Signal carrying an int list and FindExplosionTargets.Arguments to its listeners.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class FindExplosionTargetsSignal
	      : Signal<List<int>, FindExplosionTargets.Arguments> { }
}
