// Stand-in for Alsanor.Strange.Mediators.MediatableView (the maker's mediation layer): the MonoBehaviour base of mediated views.
using System;
using UnityEngine;

namespace Alsanor.Strange.Mediators
{
    /// <summary>
    /// Mediate raises mediate for a sub-view; Start passes the view itself to the view above it.
    /// Remove destroys the game object, and OnDestroy raises cleanUp so the mediator is removed.
    /// </summary>
    public class MediatableView : MonoBehaviour, IMediatableView
    {
        public event Action<IMediatableView> mediate;
        public event Action cleanUp;

        public string viewId { get; set; }

        protected virtual void Awake()
        {
        }

        // A view placed inside another view is mediated through it, as it bubbles up towards its context: the
        // nearest view above it passes it on to its mediator.
        protected virtual void Start()
        {
            Transform parent = transform.parent;
            IMediatableView outer = parent == null ? null : parent.GetComponentInParent(typeof(IMediatableView)) as IMediatableView;
            if (outer != null)
            {
                outer.Mediate(this);
            }
        }

        protected virtual void OnDestroy()
        {
            if (cleanUp != null)
            {
                cleanUp();
            }
        }

        public void Mediate(IMediatableView view)
        {
            if (mediate != null)
            {
                mediate(view);
            }
        }

        public virtual void Remove()
        {
            UnityEngine.Object.Destroy(gameObject);
        }

        public virtual Type GetViewType()
        {
            return GetType();
        }
    }
}
