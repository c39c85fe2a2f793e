using UnityEngine;

namespace Alsanor.Futurama
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Destroys the game object of every child. Like Object.Destroy, the children go at the end
        /// of the frame.
        /// </summary>
        public static void RemoveAllChildren(this Transform transform)
        {
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Activates or deactivates the direct children only; the transform's own object is left
        /// as it is.
        /// </summary>
        public static void SetChildrenActive(this Transform transform, bool active)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(active);
            }
        }
    }
}
