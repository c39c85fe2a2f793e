/*
 * Declares an app update prompt view with its texts and an update event.
 */
using System;
using Alsanor.Strange.Mediators;


namespace Alsanor.Futurama
{
	public interface IUpdateView : IWireableView
	{
		event Action onUpdate;

		string titleText { set; }
		string updateText { set; }
		string captionText { set; }
	}
}
