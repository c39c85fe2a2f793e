/*
 * Decides whether interstitial ads should be shown, only loaded, or skipped, and writes the answer
 * into the injected result, which starts at None. A recent impression within the configured delay
 * ends the check with None. Otherwise non-payers past the starting world level get
 * LoadInterstitials, raised to ShowInterstitials once more than one round has been played this
 * session.
 */
namespace Alsanor.Solvovio
{
  using Alsanor.ThreadSafe;

  public class ShouldShowInterstitial : strange.extensions.command.impl.Command
  {
    public enum Result
    {
      None,
      ShowInterstitials,
      LoadInterstitials,
    }

    [Inject]
    public ReturnValue<Result> result { get; set; }

    [Inject]
    public IUser user { get; set; }

    [Inject]
    public ISettings settings { get; set; }

    [Inject]
    public ITrackingService trackingService { get; set; }

    [Inject]
    public ISession session { get; set; }

    [Inject]
    public IInterstitialsService interstitialService { get; set; }

    public override void Execute()
    {
      result.value = Result.None;

      // The minutes are truncated to a whole number, so 9.9 minutes counts as 9 against the
      // configured delay.
      int minutesSinceLastImpression = (int)(Time.UtcNow() - interstitialService.lastImpression).TotalMinutes;
      Log.InfoFormat("SHOULD SHOW INTERSTITIAL : MINUTES SINCE LAST IMPRESSION = {0}", minutesSinceLastImpression);
      if (minutesSinceLastImpression < settings.delayBetweenInterstitialsMinutes)
      {
        return;
      }

      // Strictly greater, so a player exactly at the starting world level gets no interstitials
      // yet.
      bool hasReachedStartingLevel = user.highestWorldLevel > settings.interstitialsStartingWorldLevel;
      bool isNonPayer = !trackingService.playerIsPayer;

      Log.InfoFormat("SHOULD SHOW INTERSTITIAL : HAS_REACHED_STARTING_LEVEL = {0}, IS_NON_PAYER = {1}", hasReachedStartingLevel, isNonPayer);

      if (hasReachedStartingLevel && isNonPayer)
      {
        result.value = Result.LoadInterstitials;

        bool isNewSession = session.roundsPlayed > 1;
        if (isNewSession)
        {
          result.value = Result.ShowInterstitials;
        }
      }

      Log.InfoFormat("SHOULD SHOW INTERSTITIAL : RESULT = {0}", result.value);
    }
  }
}
