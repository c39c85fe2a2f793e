/*
 * Pre-game boost picker: Init and Refresh take button data per BoostType, a press reports the
 * boost and a Vector2, an event type can be set, and tutorial steps can be shown and reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IPregameBoostView : Alsanor.Strange.Mediators.IMediatableView
    {        
        event Action onShowBoostInfo;
        event Action<BoostType, Vector2> onButtonPressed;

        string selectBoostText { set; }

        /// <summary>
        /// The free text comes in only through Init; Refresh takes the button data alone.
        /// </summary>
        void Init(IDictionary<BoostType, PregameBoostButton.Data> buttonData, string freeText);
        void Refresh(IDictionary<BoostType, PregameBoostButton.Data> buttonData);
        void SetEvent(EventTypeId eventType);
        void InitTutorialStep(string text, BoostType boostType);
        void ResetTutorial();
    } 
}
