/*
 * Signal carrying a target alpha, which BackgroundMediator forwards to the view's tween.
 */
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class SetBackgroundCoverAlphaSignal : strange.extensions.signal.impl.Signal<float>
    {
    }
}
