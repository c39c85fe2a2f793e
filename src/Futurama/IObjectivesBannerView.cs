/*
 * Banner view that shows objectives with a description or a boss character's name, translation and
 * title, raises continue and click events, and can be hidden.
 */
using System;
using System.Collections.Generic;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
    public interface IObjectivesBannerView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onContinue;
        event Action onClick;
        void SetObjectives(List<ObjectiveProgress> objectives, string description);
        void SetBossCharacter(string name, string nameTranslation, string title);
        void Hide();
    }
}
