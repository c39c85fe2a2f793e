using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Flies scored objective items from where they were scored up to their place on the HUD.
    /// The flying items are copies of itemPrefab, kept for reuse once they have landed.
    /// </summary>
    public class ObjectiveFlyUpPoolView : MonoBehaviour
    {
        public GameObject itemPrefab;

        private readonly Stack<GameObject> _pooledItems = new Stack<GameObject>();

        /// <summary>
        /// How many items are in the air right now. The HUD lengthens each new flight by this, so
        /// items scored together land one after another.
        /// </summary>
        public int amountActiveAnimations { get; private set; }

        /// <summary>
        /// The item starts at objectiveScored.startPosition and reaches targetPosition (both in
        /// screen space) after duration seconds, after the objective's own delay.
        /// </summary>
        public void CreateItemFlyUpEffect(ObjectiveScored objectiveScored, Vector2 targetPosition, float duration)
        {
            GameObject item = _pooledItems.Count > 0 ? _pooledItems.Pop() : Instantiate(itemPrefab);
            item.transform.SetParent(transform, false);
            item.transform.position = new Vector3(objectiveScored.startPosition.x, objectiveScored.startPosition.y, 0f);
            item.SetActive(true);

            amountActiveAnimations++;
            item.transform.DOMove(new Vector3(targetPosition.x, targetPosition.y, 0f), duration)
                .SetDelay(objectiveScored.delay)
                .OnComplete(() => OnItemLanded(item));
        }

        private void OnItemLanded(GameObject item)
        {
            amountActiveAnimations--;
            item.SetActive(false);
            _pooledItems.Push(item);
        }
    }
}
