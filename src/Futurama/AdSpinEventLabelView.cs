/*
 * Declares an empty Unity component with no fields, methods or behaviour of its own.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class AdSpinEventLabelView : MonoBehaviour
    {
    }
}
