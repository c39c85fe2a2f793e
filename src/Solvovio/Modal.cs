/*
 * Modal entries are read from a JSON node into an id, a zero-based level index, a display time and
 * an ordered list of character and expression steps. World keeps these modals and looks them up by
 * level and display time.
 */
namespace Alsanor.Solvovio
{
	using System.Collections;
	using System.Collections.Generic;
	using Json=Alsanor.Foundation.Json;
	using Alsanor.Utils;

	public class Modal : IUpdateable
	{
		public enum DisplayTime
		{
			LevelStart,
			LevelWon
		};

		public class Step
		{
			public string character { set; get; }
			public string expression { set; get; }
		}


		private const string MODAL_ID = "id";

		private const string LEVEL_INDEX_KEY = "l";
		private const string STEPS_KEY = "s";
		private const string CHARACTER_KEY = "c";
		private const string EXPRESSION_KEY = "e";
		private const string DISPLAY_TIME_KEY = "t";

		public Modal()
		{
		}

		public Modal(Json.JSONNode data)
		{
			Update(data);
		}
		public DisplayTime displayTime
		{ get; set; }
		public int id
		{ get; set; }
		public int levelIndex
		{ get; set; }
		public IList<Step> steps
		{ get; set; }

		public void Update(Json.JSONNode data)
		{
			// A missing id defaults to 0, so several modals without ids share that value.
			id = data.GetInt(MODAL_ID, 0);
			// A one-based level number in the data becomes a zero-based index here.
			levelIndex = data.GetInt(LEVEL_INDEX_KEY) - 1;
			displayTime = EnumUtils.ParseEnum<DisplayTime>(data.GetString(DISPLAY_TIME_KEY));

			var stepDicts = data.GetCollection(STEPS_KEY);
			// Each Update replaces the steps list, so steps from an earlier Update are dropped.
			// Steps keep the order of the JSON collection.
			steps = new List<Step>();
			foreach (Json.JSONNode stepDict in stepDicts)
			{
				steps.Add(new Step() {character = stepDict.GetString(CHARACTER_KEY), expression = stepDict.GetString(EXPRESSION_KEY)});
			}
		}
	}
}
