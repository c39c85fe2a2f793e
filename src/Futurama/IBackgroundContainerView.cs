/*
 * Lets a mediator tell a wireable background container about a new screen orientation.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface IBackgroundContainerView : IWireableView, IMediatableView
    {
        void SetOrientation(UnityEngine.ScreenOrientation newOrientation);
    }
}
