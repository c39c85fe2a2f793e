/*
 * Signal carrying a map from color to index lists, plus a bool.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class FindSolvableColorsSignal : Signal
	    <IDictionary<ColorId, IList<int>>, bool> { }
}
