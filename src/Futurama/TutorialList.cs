using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The "tutorials" config: in-game tutorials under "ingame" and pregame boost tutorials under
	/// "pregame", each keyed by level name. Levels without one get a tutorial with no steps.
	/// </summary>
	public class TutorialList : ITutorialList
	{
		private const string KEY_INGAME = "ingame";
		private const string KEY_PREGAME = "pregame";
		private const string KEY_BOOST_INTRODUCED = "boostIntroduced";
		private const string KEY_STEPS = "steps";
		private const string KEY_TEXT_KEY = "textKey";
		private const string KEY_BOOSTER_TO_SELECT = "boosterToSelect";

		private Dictionary<string, JSONNode> _tutorials;
		private Dictionary<string, PregameTutorial> _pregameTutorials;

		public TutorialList()
		{
			_tutorials = new Dictionary<string, JSONNode>();
			_pregameTutorials = new Dictionary<string, PregameTutorial>();
		}

		/// <summary>
		/// A new tutorial on every call, so each round starts it from the beginning.
		/// </summary>
		public ITutorial GetTutorial(string levelName)
		{
			var tutorial = new Tutorial();
			JSONNode data;
			if (_tutorials.TryGetValue(levelName, out data))
			{
				tutorial.Update(data);
			}
			return tutorial;
		}

		public bool HasTutorial(string levelName)
		{
			return _tutorials.ContainsKey(levelName);
		}

		/// <summary>
		/// The same object on every call; the caller resets it.
		/// </summary>
		public PregameTutorial GetPregameTutorial(string levelName)
		{
			PregameTutorial tutorial;
			if (!_pregameTutorials.TryGetValue(levelName, out tutorial))
			{
				tutorial = new PregameTutorial(BoostType.None, new List<PregameTutorial.Step>());
			}
			return tutorial;
		}

		public bool HasPregameTutorial(string levelName)
		{
			return _pregameTutorials.ContainsKey(levelName);
		}

		public void Update(JSONNode data)
		{
			_tutorials.Clear();
			foreach (var pair in data.GetDictionary(KEY_INGAME))
			{
				_tutorials[pair.Key] = pair.Value;
			}

			_pregameTutorials.Clear();
			foreach (var pair in data.GetDictionary(KEY_PREGAME))
			{
				var boostIntroduced = EnumUtils.ParseEnum<BoostType>(pair.Value.GetString(KEY_BOOST_INTRODUCED));
				var steps = pair.Value.GetNode(KEY_STEPS).ToList(node => new PregameTutorial.Step
				{
					textKey = node.GetString(KEY_TEXT_KEY),
					boosterToSelect = EnumUtils.ParseEnum<BoostType>(node.GetString(KEY_BOOSTER_TO_SELECT))
				});
				_pregameTutorials[pair.Key] = new PregameTutorial(boostIntroduced, steps);
			}
		}
	}
}
