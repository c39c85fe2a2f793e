/*
 * Groups the lights of one wheel layout; the number of lights gives the color count it matches.
 * Unity also calls a method named Reset when the component is reset in the editor.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class WheelLightsCollectionView : MonoBehaviour
    {
        public WheelLightView[] lights;

        public int colorCount
        {
            get { return lights.Length; }
        }

        public void Reset()
        {
            foreach (WheelLightView light in lights)
            {
                light.gameObject.SetActive(false);
            }
        }

        public void ActivateColor(ColorId colorId)
        {
            foreach (WheelLightView light in lights)
            {
                // Every light with a matching color is shown, and lights already shown stay on
                // until Reset hides them all.
                if (light.color == colorId)
                {
                    light.gameObject.SetActive(true);
                }
            }
        }
    }
}
