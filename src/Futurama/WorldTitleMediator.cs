namespace Alsanor.Futurama
{
    using Alsanor.Strange.Mediators;

    /// <summary>
    /// Shows the current world's name and subtitle when the world title is mediated, for
    /// settings.view.worldTitleDuration seconds.
    /// </summary>
    public class WorldTitleMediator : Mediator<IWorldTitleView>
    {
        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            // For example world id "world3" reads "world3_name" and "world_subtitle_world3".
            string worldId = levelDataProvider.currentWorldId;
            view.SetText(localizationService.GetText(string.Format(LocalizationKey.WORLD_NAME, worldId)),
                localizationService.GetText("world_subtitle_" + worldId));
            view.Animate(settings.view.worldTitleDuration);
        }
    }
}
