/*
 * Returns the Futurama context and the UI root views, and sets the target frame rate.
 */
namespace Alsanor.Futurama
{
    using strange.extensions.context.impl;
    using Alsanor.Strange.Mediators;

    public interface IContextView : IMediatableView
    {
        IFuturamaContext GetContext();

        IUIRootView[] GetUIRootViews();

        void SetTargetFrameRate(int targetFrameRate);
    }
}
