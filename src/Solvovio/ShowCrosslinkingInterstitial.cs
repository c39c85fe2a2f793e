/*
 * Shows a crosslinking interstitial when crosslinking is enabled, the device is not excluded by
 * the A/B test and content is available. Otherwise it calls onContinue straight away. When shown,
 * onContinue is handed to the service instead.
 */
namespace Alsanor.Solvovio
{
  using System;

  public class ShowCrosslinkingInterstitial : strange.extensions.command.impl.Command
  {
    #region Dependencies
    [Inject]
    public ICrosslinkingInterstitialsService crosslinkingInterstitialsService { get; set; }

    [Inject]
    public Action onContinue { get; set; }

    [Inject]
    public bool useDefaultLoadingScreenBehaviour { get; set; }

    [Inject]
    public ISettings settings { get; set; }
    #endregion

    public override void Execute()
    {
      // Content requests follow the setting even when this run ends up skipping the interstitial.
      crosslinkingInterstitialsService.shouldRequestContent = settings.enableCrosslinking;
      if (!settings.enableCrosslinking ||
        IsExcludedDeviceIdByABTest() ||
        !crosslinkingInterstitialsService.contentAvailable)
      {
        onContinue.Invoke();
      }
      else
      {
        crosslinkingInterstitialsService.Show(onContinue, useDefaultLoadingScreenBehaviour);
      }
    }

    private bool IsExcludedDeviceIdByABTest()
    {
      long deviceIdUInt64;
      // A device id that does not parse as a whole number is logged and never excluded.
      if (Int64.TryParse(Alsanor.DeviceInfo.DeviceId.uniqueIdentifier, out deviceIdUInt64))
      {
        // Devices whose id leaves a remainder of 3 are excluded, for example id 123 with a divider
        // of 10. Negative ids give negative remainders and are never excluded.
        var result = (deviceIdUInt64 % settings.crosslinkingABTestDivider) == 3;
        Log.Info("CROSSLINKING: ABTEST - deviceid: " + deviceIdUInt64 + " divider: "
          + settings.crosslinkingABTestDivider + " is excluded: " + result);

        return result;
      }
      else
      {
        Log.Warning("CROSSLINKING: Couldn't parse device id", string.Empty);
        return false;
      }
    }
  }
}
