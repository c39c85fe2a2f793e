/*
 * Opens the store page URL from settings, and does nothing when that setting is an empty string.
 */
namespace Alsanor.Solvovio
{
  using UnityEngine;

  public class RedirectToUpdateSite : strange.extensions.command.impl.Command
  {
    [Inject]
    public ISettings settings { get; set; }

    public override void Execute()
    {
      string appUrl = string.Empty;

      appUrl = settings.urlPlayStore;

      if (appUrl != string.Empty)
      {
        Application.OpenURL(appUrl);
      }
    }
  }
}
