namespace Alsanor.Futurama
{
	/// <summary>
	/// The lines the level's character says on the round-end screens. A win says the level's own
	/// win message when the texts hold one, else the victory bubble; a loss and a quit say the
	/// defeat bubbles.
	/// </summary>
	public class Barks : IBarks
	{
		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

		public Bark GetWinBark(int world, int level, int starCount)
		{
			string key = string.Format(LocalizationKey.WIN_MESSAGE, level);
			return CreateBark(localizationService.HasKey(key) ? key : LocalizationKey.UI_VICTORY_BUBBLE);
		}

		public Bark GetLoseBark(int world, int level, bool isClose)
		{
			return CreateBark(LocalizationKey.UI_DEFEAT_BUBBLE_LOST);
		}

		public Bark GetCancelBark(int world, int level)
		{
			return CreateBark(LocalizationKey.UI_DEFEAT_BUBBLE_QUIT);
		}

		private Bark CreateBark(string key)
		{
			return new Bark
			{
				key = key,
				characterId = levelDataProvider.currentLevel.characterId.ToString().ToLowerInvariant(),
				text = localizationService.GetText(key)
			};
		}
	}
}
