/*
 * Holds the list of worlds, rebuilt from a JSON node with each Update, and counts the worlds
 * marked active.
 */
namespace Alsanor.Solvovio
{
	using System.Collections.Generic;
	using Json=Alsanor.Foundation.Json;
	using Alsanor.Compatibility;
	using Alsanor.Utils;

	public class WorldConfig : IUpdateable, IWorldConfig
	{
		public WorldConfig()
		{
			worlds = new List<World>();
		}

		public IList<World> worlds
		{
			get;
			private set;
		}

		/// <summary>
		/// Recounted on every access by scanning all worlds for isActive.
		/// </summary>
		public int amountActiveWorlds
		{ get {
				int count = 0;

				foreach (World world in worlds)
				{
					if (world.isActive)
					{
						count++;
					}
				}

				return count;
			}
		}

		public void Update(Json.JSONNode data)
		{
			worlds =  data.ToList(dict => new World(dict));
		}
	}
}
