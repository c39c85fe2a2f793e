/*
 * View that takes a ScreenOrientation, exposes its current sub-view and raises wireUp and tearDown
 * events.
 */
using System;
using Alsanor.Strange.Mediators;
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IOrientatedView : IMediatableView
	{
        event Action wireUp;
        event Action tearDown;
        IMediatableView currentView { get; }
        void SetOrientation(ScreenOrientation orientation);
	}
}
