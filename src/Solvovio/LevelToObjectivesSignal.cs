/*
 * Signal carrying a level, its objective progress list and a ReturnValue for a string result.
 */
namespace Alsanor.Solvovio
{
	using System.Collections.Generic;
	using strange.extensions.signal.impl;

	public class LevelToObjectivesSignal : Signal<ILevel, IList<ObjectiveProgress>, ReturnValue<string>>
	{
	}
}
