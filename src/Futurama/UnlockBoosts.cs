using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Sets the unlocked marker of every boost introduced at or before the current level. Boosts
    /// without an unlocked marker are skipped.
    /// </summary>
    public class UnlockBoosts : Command
    {
        [Inject]
        public IUser user { get; set; }

        [Inject]
        public IBoostsConfig boostsConfig { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        public override void Execute()
        {
            int worldIndex = levelDataProvider.currentWorldIndex;
            int levelIndex = levelDataProvider.currentLevelIndex;
            foreach (BoostConfig config in boostsConfig.GetUnlockedBoosts(worldIndex, levelIndex))
            {
                string marker = ProgressMarkerHelper.GetMarkerForBoostUnlocked(config.type);
                if (marker != ProgressMarker.None)
                {
                    user.progressMarkers.Add(marker);
                }
            }
        }
    }
}
