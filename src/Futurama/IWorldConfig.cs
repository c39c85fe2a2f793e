/*
 * Lists the worlds reloaded from JSON and the number of active ones.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public interface IWorldConfig : IUpdateable
	{
		IList<World> worlds { get; }
		int amountActiveWorlds { get; }
	}
}
