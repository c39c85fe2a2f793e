/*
 * StrangeIoC signal that passes a list of ints to its listeners.
 */
using System.Collections.Generic;

using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class MarkTargetsSignal : Signal<List<int>> { }
}
