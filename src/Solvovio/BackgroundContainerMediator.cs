/*
 * Applies the current screen orientation to the background view when wired up, and again on each
 * orientation change.
 */
using UnityEngine;

namespace Alsanor.Solvovio
{
    public class BackgroundContainerMediator : ManagedMediator<IBackgroundContainerView>
    {
        protected override void WireUp()
        {
            base.WireUp();
            view.SetOrientation(orientationService.currentOrientation);
        }

        protected override void OnOrientationChanged(ScreenOrientation newOrientation)
        {
            view.SetOrientation(newOrientation);
        }
    }
}
