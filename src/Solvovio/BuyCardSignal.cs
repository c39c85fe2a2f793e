/*
 * Purchase signal carrying a bool, a callback Action, a collection card and an int.
 */
namespace Alsanor.Solvovio
{
	using System;
	using strange.extensions.signal.impl;

	public class BuyCardSignal : Signal<bool, Action, Collection.Card, int>
	{
	}
}
