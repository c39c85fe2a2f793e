/*
 * Tags a wheel light object with the color it stands for.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class WheelLightView : MonoBehaviour
    {
        public ColorId color;
    }
}
