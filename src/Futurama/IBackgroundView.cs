/*
 * Lets a mediator pick the background by world index, set a cover alpha and toggle the last-hurrah
 * animation. An event reports when background loading has finished.
 */
namespace Alsanor.Futurama
{
    using UnityEngine;
    using Alsanor.Strange.Mediators;
    using System;

    public interface IBackgroundView : IMediatableView
    {
        event Action onLoadingBackgroundFinished;

        void SetBackground(int worldIndex);
        void SetCoverAlpha(float alpha);
        void SetLastHurrahBackgroundAnimation(bool active);

    }
}
