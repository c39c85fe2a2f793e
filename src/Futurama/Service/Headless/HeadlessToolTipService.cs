using Alsanor.Utils.Math;

namespace Alsanor.Futurama.Service.Headless
{
	/// <summary>
	/// No tooltips on screen: a tip is only logged with its text.
	/// </summary>
	public class HeadlessToolTipService : IToolTipService
	{
		public void ShowTip(string text, Vector2<float> position, float autoRemoveDelay)
		{
			Log.Info("TOOLTIP : " + text);
		}

		public void ShowTipWithLocalizationKey(string localizationKey, Vector2<float> position, float autoRemoveDelay)
		{
			ShowTip(localizationKey, position, autoRemoveDelay);
		}
	}
}
