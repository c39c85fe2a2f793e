using UnityEngine;

namespace Alsanor.Solvovio
{
    /// <summary>
    /// A sound hook on a view object. Only its EventType is named by the code.
    /// </summary>
    public class AudioEvent : MonoBehaviour
    {
        /// <summary>
        /// The view events a sound can be tied to. The code names no value yet.
        /// </summary>
        public enum EventType
        {
        }
    }
}
