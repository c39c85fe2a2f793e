/*
 * Holds ship data refreshed from JSON, along with the world-level pair tied to unlocking.
 */
using System.Collections.Generic;


namespace Alsanor.Futurama
{
	public interface IShips : IUpdateable
	{
		WorldLevelPair unlockLevel { get; }
		List<Ships.ShipData> shipsData { get; }
	}
}
