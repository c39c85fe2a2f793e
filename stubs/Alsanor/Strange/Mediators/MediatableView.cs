// Stand-in for Alsanor.Strange.Mediators.MediatableView (the maker's mediation layer): the MonoBehaviour base of mediated views.
using System;
using UnityEngine;

namespace Alsanor.Strange.Mediators
{
    /// <summary>
    /// Mediate raises mediate for a sub-view; Remove destroys the game object, and OnDestroy
    /// raises cleanUp so the mediator is removed.
    /// </summary>
    public class MediatableView : MonoBehaviour, IMediatableView
    {
        public event Action<IMediatableView> mediate;
        public event Action cleanUp;

        public string viewId { get; set; }

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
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
