/*
 * Purchase signal carrying a bool, a callback Action and the card pack.
 */
namespace Alsanor.Solvovio
{
	using System;
	using strange.extensions.signal.impl;

	public class BuyCardPackSignal : Signal<bool, Action, CardPack>
	{
	}
}
