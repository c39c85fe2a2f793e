/*
 * Show takes an onFinish callback and a default-loading-screen flag that is true unless passed
 * otherwise. The user is write-only.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public interface ICrosslinkingInterstitialsService
    {
		IUser user { set; }

        bool shouldRequestContent { get; set; }
        bool contentAvailable { get; }

        void Show(Action onFinish, bool useDefaultLoadingscreenBevhaviour = true);

    }
} // namespace end
