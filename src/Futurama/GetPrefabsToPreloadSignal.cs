/*
 * StrangeIoC signal that passes a string-to-int dictionary to its listeners.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class GetPrefabsToPreloadSignal : Signal<Dictionary<string, int>> { }
}
