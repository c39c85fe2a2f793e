/*
 * Base for round-end views: progress bar fill-up, a particle emitter toggle, animator bools,
 * progress set from objective data with an optional black hole flag, and collectibles shown after
 * a delay.
 */
using System.Collections.Generic;
using Alsanor.UnityFramework;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
    public partial interface IRoundEndBaseView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        void AnimateProgressBarFillUp();
        void SetParticleEmitter(bool active);
        void SetAnimationBool(string property, bool value);
        void InitProgress(IList<ObjectiveProgress> progress, bool animate, bool blackholeActive = false);
        void ShowCollectibles(bool animate, float delay);
    }
}
