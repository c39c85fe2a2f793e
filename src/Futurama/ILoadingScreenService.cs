/*
 * Loading screen control: StartLoading and FinishLoading each have a callback overload, with
 * FinishLoading's delay defaulting to 0, and blocking ids can be registered and released by
 * string.
 */
using System;

namespace Alsanor.Futurama
{
    public interface ILoadingScreenService
    {
        LoadingScreenActivatedSignal onLoadingScreenActivated { set; }
        IUITransitionState uiTransitionState { set; }

        void StartLoading(Action callback);
        void StartLoading();

        void FinishLoading(Action callback, float delay = 0f);
        void FinishLoading();

        void RegisterBlockingId(string id);
        void ReleaseBlockingId(string id);
    }
}
