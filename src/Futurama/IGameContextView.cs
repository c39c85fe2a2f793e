/*
 * Contract for the root game view: it exposes tutorial and background sub-views, a UI root per
 * screen type and sub-view creation from a prefab id, and offers presentation calls for boost
 * banners, camera shift and shake, and pool prewarming.
 */
using UnityEngine;
using Alsanor.UnityFramework;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
    public interface IGameContextView : IContextView, Alsanor.Strange.Mediators.IMediatableView
    {
        ITutorialView tutorialView { get; }
        Alsanor.Strange.Mediators.IMediatableView backgroundView { get; }
        /// <summary>
        /// position is write-only, so callers can't read it back through this interface.
        /// </summary>
        Vector2 position { set; }
        void OnGameStarted();
        IUIRootView GetUIRootView(UIScreenTypeId type);
        Alsanor.Strange.Mediators.IMediatableView CreateSubView(string prefabId);
        void ShowBoostBanner(string text, BoostType type);
        void ShiftCamera(bool shiftCamera);
        void PrewarmPool(System.Collections.Generic.Dictionary<string, int> prewarmObjects);
        /// <summary>
        /// Takes a delay and a duration as floats; this signature fixes no units.
        /// </summary>
        void TriggerCameraShake(float delay, float duration);
    }
}
