using UnityEngine;

namespace Alsanor.Futurama.Service.Headless
{
	/// <summary>
	/// No platform share sheet: a share is only logged, with the localization key its random text
	/// would come from.
	/// </summary>
	public class HeadlessNativeShareService : INativeShareService
	{
		public void ShareScreenshotWithRandomText(string localizationKeyBase)
		{
			Log.Info("SHARE : SCREENSHOT WITH TEXT " + localizationKeyBase);
		}

		public void ShareScreenshotWithRandomText(string localizationKeyBase, Rect rect)
		{
			ShareScreenshotWithRandomText(localizationKeyBase);
		}
	}
}
