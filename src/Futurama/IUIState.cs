/*
 * Groups the UI state objects for each feature, with one read-only property for each screen or
 * popup, typed as nested UIState classes.
 */
namespace Alsanor.Futurama
{
	public interface IUIState
	{
		UIState.BoostPurchase boostPurchase { get; }
		UIState.AddLives addLives { get; }
		UIState.AddCurrency addCurrency { get; }
		UIState.IdentityConflict identityConflict { get; }
		UIState.LivesAdded livesAdded { get; }
		UIState.ContentMissing contentMissing { get; }
		UIState.BoostGift boostGift { get; }
		UIState.BoostUnlocked boostUnlocked { get; }
		UIState.Comic comic { get; }
		UIState.Modal modal { get; }
		UIState.WorldMap worldMap { get; }
		UIState.BoostInfo boostInfo { get; }
		UIState.StoryBook storyBook { get; }
		UIState.Twitcher twitcher { get; }
		UIState.Lost lost { get; }
		UIState.Sidebar sidebar { get; }
		UIState.StarterPack starterPack {get;}
		UIState.Collections collections { get; }
		UIState.AdSpin adSpin { get; }
		/// <summary>
		/// Every property has only a getter, so callers work on the returned state object and
		/// cannot swap it for another.
		/// </summary>
		UIState.DialyBucks dailyBucks { get; }
	}
}
