/*
 * Comic entries are read from a JSON node into an id, a zero-based level index, a display time, a
 * resource path, a bundled flag and a part count. GetResourcePaths turns the path and part count
 * into the asset names, and ComicAssetsAvailable checks those names against an IAssetService.
 * Bundled comics skip that check.
 */
namespace Alsanor.Solvovio
{
	using Json=Alsanor.Foundation.Json;
	using Alsanor.Utils;

	public class Comic : IUpdateable
	{
		public enum DisplayTime
		{
			LevelStart,
			LevelWon
		};

		private const string LEVEL_INDEX_KEY = "l";
		private const string DISPLAY_TIME_KEY = "t";
		private const string RESOURCES_PATH_KEY = "r";
		private const string BUNDLED_KEY = "b";
		private const string ID = "id";
		private const string PARTS = "p";


		public Comic()
		{
		}

		public Comic(Json.JSONNode data)
		{
			Update(data);
		}

		public int levelIndex
		{ get; set; }


		public int id
		{ get; set; }


		public DisplayTime displayTime
		{ get; set; }


		public string resourcePath
		{ get; set; }


		public bool bundled
		{ get; set; }


		public int parts { get; set; }

		public void Update(Json.JSONNode data)
		{
			// The id is stored as a string and parsed with int.Parse, so a missing or non-numeric
			// id throws instead of defaulting.
			id = int.Parse(data.GetString(ID));
			// The data holds a one-based level number, so "l": 3 becomes levelIndex 2.
			levelIndex = data.GetInt(LEVEL_INDEX_KEY) - 1;
			displayTime = EnumUtils.ParseEnum<DisplayTime>(data.GetString(DISPLAY_TIME_KEY));
			resourcePath = data.GetString(RESOURCES_PATH_KEY);
			bundled = data.GetBoolean(BUNDLED_KEY, false);
			// Without a "p" key the comic has one part and a single, unsuffixed path.
			parts = data.GetInt(PARTS, 1);
		}

		public bool ComicAssetsAvailable(IAssetService assetService)
		{
			if (bundled)
			{
				return true;
			}
			
			var allResourcesAvailable = true;

			// The loop stops at the first path the asset service reports as unavailable.
			foreach (var resourcePath in GetResourcePaths())
			{
				if (!assetService.IsResourceAvailable(resourcePath))
				{
					allResourcesAvailable = false;	
					break;
				}
			}

			return allResourcesAvailable;
		}
		
		public string[] GetResourcePaths()
		{
			string[] result;

			// Zero or negative part counts are treated like one part. For example, resourcePath
			// "intro" with parts 3 gives intro_1, intro_2 and intro_3.
			if (parts <= 1)
			{
				result = new string[]{resourcePath};
			}
			else
			{
				result = new string[parts];

				for (var i = 0; i < parts; i++)
				{
					result[i] = string.Format("{0}_{1}", resourcePath, i + 1);	
				}
			}

			return result;
		}



	}
}
