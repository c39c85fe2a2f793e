/*
 * Round-lost view built on the round-end base: it raises retry, quit and collections events, takes
 * its texts, world and objective icons, and toggles the objectives and the Facebook button.
 */
using System;
using System.Collections.Generic;
using Alsanor.Futurama.UI;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public interface ILostView : IRoundEndBaseView, IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onRetry;
        event Action onQuit;
        event Action onCollections;

        string titleText { set; }
        string bubbleText { set; }
        string buttonText { set; }
        string bodyText { set; }
        string faceBookDescriptionText { set; }
        void SetWorld(string world);
        void InitIcons(IList<ObjectiveProgress> progress);
        void SetObjectivesActive(bool active);
        void SetFacebookButtonActive(bool active);
        /// <summary>
        /// new hides the base ShowCollectibles of the same signature, so which one is bound depends
        /// on whether the caller holds an ILostView or an IRoundEndBaseView.
        /// </summary>
        new void ShowCollectibles(bool animate, float delay);
    }
}
