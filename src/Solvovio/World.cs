/*
 * World entries are read from a JSON node into an id, an active flag, world map content, a
 * second-part start level, and lists of comics and modals. Serialize writes the same keys back
 * into a dictionary. GetComic and GetModal find the entry for a zero-based level index and display
 * time.
 */
namespace Alsanor.Solvovio
{
	using System.Collections.Generic;
	using System.Linq;
	using Json=Alsanor.Foundation.Json;
	using Alsanor.Compatibility;
	using Alsanor.Utils;

	public class World : IUpdateable
	{
		private const string ID_KEY = "id";
		private const string ACTIVE_KEY = "active";
		private const string WORLD_MAP_CONTENT_KEY = "worldMapContent";
		private const string COMICS_KEY = "comics";
		private const string MODALS_KEY = "modals";
		private const string START_OF_SECOND_PART = "startOfSecondPart";
		/// <summary>
		/// This value is used both by the default constructor and when the key is missing in
		/// Update.
		/// </summary>
		private const int DEFAULT_START_OF_SECOND_PART = 1000;

		public World()
		{
			isActive = true;
			worldMapContent = null;
			startOfSecondPart = DEFAULT_START_OF_SECOND_PART;
			comics = new List<Comic>();
			modals = new List<Modal>();
		}

		public World(Json.JSONNode data)
		{
			// Every property is set from the data, including comics and modals, which are rebuilt
			// as new objects.
			Update(data);
		}

		public string id
		{ get; set; }
		public bool isActive
		{ get; set; }
		public string worldMapContent
		{ get; set; }
		public int startOfSecondPart
		{ get; set; }
		public IList<Comic> comics
		{ get; set; }
		public IList<Modal> modals
		{ get; set; }

		public void Update(Json.JSONNode data)
		{
		
			id = data.GetString(ID_KEY);
			// A missing "active" key leaves the world active.
			isActive = data.GetBoolean(ACTIVE_KEY, true);
			worldMapContent = data.GetString(WORLD_MAP_CONTENT_KEY);
			startOfSecondPart = data.GetInt(START_OF_SECOND_PART, DEFAULT_START_OF_SECOND_PART);
			
			// Each child node of "comics" and "modals" becomes a new Comic or Modal, replacing any
			// earlier lists.
			ParseComics(data.GetNode(COMICS_KEY));
			ParseModals(data.GetNode(MODALS_KEY));
		}

		public IDictionary<string, object> Serialize()
		{
			var worldData = new Dictionary<string, object>();

			worldData.Add(ID_KEY, id);
			worldData.Add(ACTIVE_KEY, isActive);
			worldData.Add(WORLD_MAP_CONTENT_KEY, worldMapContent);
			worldData.Add(START_OF_SECOND_PART, startOfSecondPart);
			worldData.Add(COMICS_KEY, SerializeComics());
			worldData.Add(MODALS_KEY, SerializeModals());

			return worldData;
		}

		private IDictionary<string, object> SerializeComics()
		{
			var comicDicts = new Dictionary<string, object>();

			foreach (var comic in comics)
			{
				// Entries are keyed by id string. A later entry with a duplicate id overwrites an
				// earlier one, and the values are the Comic objects themselves.
				comicDicts[comic.id.ToString()] = comic;
			}
		
			return comicDicts;
		}
		
		private IDictionary<string, object> SerializeModals()
		{
			var modalDicts = new Dictionary<string, object>();

			foreach (var modal in modals)
			{
				// Modals are keyed by id the same way, so modals that share the default id 0
				// collapse to the last one.
				modalDicts[modal.id.ToString()] = modal;
			}
		
			return modalDicts;
		}

		public Comic GetComic(int levelIndex, Comic.DisplayTime displayTime)
		{
			Comic foundComic = null;

			foreach (Comic comic in comics)
			{
				// The first match in list order wins. The result is null when no comic matches.
				if (comic.levelIndex == levelIndex && comic.displayTime == displayTime)
				{
					foundComic = comic;
					break;
				}
			}

			return foundComic;
		}

		public Modal GetModal(int levelIndex, Modal.DisplayTime displayTime)
		{
			Modal foundModal = null;

			foreach (var modal in modals)
			{
				// Modals are matched by the same rule: first match wins, or null when none
				// matches.
				if (modal.levelIndex == levelIndex && modal.displayTime == displayTime)
				{
					foundModal = modal;
					break;
				}
			}

			return foundModal;
		}

		private void ParseComics(Json.JSONNode comicDicts)
		{
			comics = comicDicts.ToList(dict => new Comic(dict));
		}
		
		private void ParseModals(Json.JSONNode modalDicts)
		{
			modals = modalDicts.ToList(dict => new Modal(dict));
		}
	}
}
