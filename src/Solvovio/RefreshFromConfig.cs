/*
 * Reloads every config-backed model from the config service, but only when that service reports a
 * pending update. Each section is read from configs by its key, and the flag is then cleared so
 * later runs skip the work until new data arrives. The level data provider is fed from
 * worldConfig.worlds rather than from a raw section, so worldConfig must be updated before it.
 * Timer marks bracket the whole run whether or not anything was read.
 */
namespace Alsanor.Solvovio
{
  using UnityEngine;
  using Alsanor.Utils;

  public class RefreshFromConfig : strange.extensions.command.impl.Command
  {
    #region Dependencies

    [Inject]
    public IConfigService configService { get; set; }

    [Inject]
    public ISettings settings { get; set; }

    [Inject]
    public IGeneral general { get; set; }

    [Inject]
    public ILevelDataProvider levelDataProvider { get; set; }

    [Inject]
    public IPricing pricing { get; set; }

    [Inject]
    public ITutorialList tutorials { get; set; }

    [Inject]
    public IUIFlow uiFlow { get; set; }

    [Inject]
    public IUser user { get; set; }

    [Inject]
    public IBoostsConfig boostsConfig { get; set; }

    [Inject]
    public ITrackingService trackingService { get; set; }

    [Inject]
    public IWorldConfig worldConfig { get; set; }

    [Inject]
    public ITwitcherConfig twitcherConfig { get; set; }

    [Inject]
    public ICDNConfig cdn { get; set; }

    [Inject]
    public IEvents events { get; set; }

    [Inject]
    public IOffers offers { get; set; }

    [Inject]
    public ICollections collections { get; set; }

    [Inject]
    public IShips ships { get; set; }

    #endregion

    public override void Execute()
    {
      Timer.Mark("RefreshFromConfig");

      if (configService.updatePending)
      {
        general.Update(configService.configs["general"]);
        settings.Update(configService.configs["settings"]);
        settings.view.Update(configService.configs["settings_view"]);
        settings.adaptiveDifficulty.Update(configService.configs["settings_adaptive_difficulty"]);
        settings.smartRefill.Update(configService.configs["settings_smart_refill"]);
        settings.releaseDates.Update(configService.configs["settings_release_dates"]);
        settings.progressive.Update(configService.configs["settings_progressive"]);
        settings.abTests.Update(configService.configs["settings_ab_tests"]);
        settings.twitcher.Update(configService.configs["settings_twitcher"]);
        settings.adSpin.Update(configService.configs["settings_adspin"]);
        settings.diamondWheel.Update(configService.configs["settings_diamond_wheel"]);
        settings.deepLinks.Update(configService.configs["settings_deeplinks"]);
        worldConfig.Update(configService.configs["worlds"]);
        // Must run after worldConfig.Update, because it reads the world list that call has just
        // refreshed.
        levelDataProvider.Update(worldConfig.worlds);
        uiFlow.Update(configService.configs["ui"]);
        twitcherConfig.Update(configService.configs["twitcher"]);
        cdn.Update(configService.configs["cdn"]);
        events.Update(configService.configs["events"]);
        // Offers are the only section built from two config entries, the offers themselves and
        // their packages.
        offers.Update(configService.configs["offers"], configService.configs["offers_packages"]);
        collections.Update(configService.configs["collections"]);
        ships.Update(configService.configs["ships"]);
        pricing.Update(configService.configs["pricing"]);
        tutorials.Update(configService.configs["tutorials"]);
        boostsConfig.Update(configService.configs["game_boosts"]);
        // The flag is cleared only after every section has been read, so a run that stops before
        // this line leaves the update pending for the next run.
        configService.updatePending = false;
        Log.Info("APP : READ NEW CONFIG DATA FROM SERVICES");
      }

      Timer.Mark("RefreshFromConfig :: DONE");
    }
  }
}
