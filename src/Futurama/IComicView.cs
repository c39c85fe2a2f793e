/*
 * StartComic loads a resource, either bundled or not, with an optional context menu. The loaded
 * and next-step events carry a float and an int, and the finished event carries a bool. Restart,
 * next step, cleanup and back-button calls drive the playback.
 */
using System;

namespace Alsanor.Futurama
{
    using Strange.Mediators;

    public interface IComicView : IWireableView, IMediatableView
    {
        event Action<float, int> onComicLoaded;
        event Action<bool> onComicFinished;
        event Action<float, int> onNextStep;
        event Action onContextMenu;
        event Action onOutAnimation;

        void StartComic(string resourcePath, bool bundled, bool showContextMenu);
        void Cleanup();
        void OnBackbuttonPressed();
        void RestartComic();
        void StartNextStep();
    }
}
