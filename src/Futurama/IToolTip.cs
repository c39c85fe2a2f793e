/*
 * Declares a tooltip with text, a position and an auto-remove delay; onRemove receives the tooltip
 * itself.
 */
using System;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
	public interface IToolTip
	{
		event Action onTouch;

		string text { get; set; }
		Vector2<float> position { get; set; }
		float autoRemoveDelay { get; set; }
		Action<IToolTip> onRemove { get; set; }

		void Show();

		void Remove();
	}
}
