/*
 * Shows a tooltip from either plain text or a localization key, at a position and with an
 * auto-remove delay.
 */
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
	public interface IToolTipService
	{
		void ShowTip( string text, Vector2<float> position, float autoRemoveDelay );

		void ShowTipWithLocalizationKey( string localizationKey, Vector2<float> position, float autoRemoveDelay );
	}
}
