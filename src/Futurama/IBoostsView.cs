/*
 * Updates the boost buttons from per-type data and sets the current event. It shows the bubble and
 * its accept button, plays a tube trigger animation, and raises onActivate with a boost type and a
 * Vector2.
 */
namespace Alsanor.Futurama
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Alsanor.Strange.Mediators;
    
    public interface IBoostsView : IMediatableView
    {
        event Action<BoostType, Vector2> onActivate;

        void ShowBubble(bool visible);
        void ActivateAcceptButton(bool isActive);
        void SetEvent(EventTypeId eventId);
        void UpdateBoostButtons(Dictionary<BoostType, BoostButtonView.Data> data);
        void PlayBoostTubeTriggerAnimation(BoostType type);
    }
}
