/*
 * Signal named for beginning unlimited lives, carrying a single int value.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	public class BeginUnlimitedLivesSignal : Signal<int>
	{
	}
}
