using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// A row of objective icons, one copy of objectiveViewPrefab per objective, each with its
    /// amount (the objective's displayText) on the icon's label.
    /// </summary>
    public class ObjectiveCollectionView : MonoBehaviour
    {
        private const float ANIMATE_IN_DURATION = 0.1f;
        private const float ANIMATE_IN_DELAY_STEP = 0.05f;

        public GameObject objectiveViewPrefab;
        /// <summary>
        /// Put on each objective that is not complete while showObjectiveFailedIcon is set.
        /// </summary>
        public GameObject failedIconPrefab;

        /// <summary>
        /// Set before UpdateProgressViews; it applies to the icons built in that call.
        /// </summary>
        public bool hideAmountLabel { get; set; }
        public bool showObjectiveFailedIcon { get; set; }

        private readonly List<GameObject> _objectiveViews = new List<GameObject>();

        /// <summary>
        /// Replaces the icons with one per entry, in order. With animate the icons pop in one after
        /// another. Null (the boss banner sets no objectives) leaves no icons.
        /// </summary>
        public void UpdateProgressViews(IList<ObjectiveProgress> progress, bool animate = true)
        {
            for (int i = 0; i < _objectiveViews.Count; i++)
            {
                Destroy(_objectiveViews[i]);
            }
            _objectiveViews.Clear();
            if (progress == null)
            {
                return;
            }

            for (int i = 0; i < progress.Count; i++)
            {
                ObjectiveProgress objective = progress[i];
                GameObject objectiveView = ViewUtilitites.CreateChildObjectFromPrefab(objectiveViewPrefab, gameObject);
                objectiveView.SetActive(true);
                // Named after its first objective, e.g. a sprite id or an item type.
                if (objective.objectives.Count > 0)
                {
                    objectiveView.name = objective.objectives[0];
                }

                TextMeshProUGUI amountLabel = objectiveView.GetComponentInChildren<TextMeshProUGUI>(true);
                if (amountLabel != null)
                {
                    amountLabel.text = objective.displayText;
                    amountLabel.gameObject.SetActive(!hideAmountLabel);
                }

                if (showObjectiveFailedIcon && !objective.isComplete && failedIconPrefab != null)
                {
                    ViewUtilitites.CreateChildObjectFromPrefab(failedIconPrefab, objectiveView);
                }

                if (animate)
                {
                    objectiveView.transform.localScale = Vector3.zero;
                    objectiveView.transform.DOScale(Vector3.one, ANIMATE_IN_DURATION).SetDelay(i * ANIMATE_IN_DELAY_STEP);
                }
                _objectiveViews.Add(objectiveView);
            }
        }
    }
}
