/*
 * Interstitial content service: shouldRequestContent is writable, contentAvailable and
 * lastImpression are read-only, and Show takes an onFinish callback.
 */
using System;

namespace Alsanor.Futurama
{
    public interface IInterstitialsService
    {
        bool shouldRequestContent { get; set; }
        bool contentAvailable { get; }
        DateTime lastImpression { get; }
        void Show(Action onFinish, bool useDefaultLoadingscreenBehaviour = true);
    }
}
