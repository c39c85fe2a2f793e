/*
 * Child view built by OrientatedView for one orientation. It forwards mediation requests and
 * reports its id through the owning orientated view, which is set when the child is instantiated.
 * Remove does nothing, and the viewId setter ignores its value.
 */
using Alsanor.Strange.Mediators;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class WireableView : MonoBehaviour, IWireableView
    {
        public event Action<IMediatableView> mediate;
        public event Action cleanUp;

        IOrientatedView _orientatedView;
        public IOrientatedView orientatedView { set { _orientatedView = value; } }

        public virtual void Refresh() {}

        public virtual void Init() {}

        public void Mediate(IMediatableView view)
        {
            // _orientatedView must already be set; InstantiateOrientatedView sets it right after
            // creating the child.
            _orientatedView.Mediate(view);
        }

        public void Remove()
        {
        }

        public Type GetViewType()
        {
            return GetType();
        }

        public string viewId
        {
            get{ return _orientatedView.viewId; }
            set{}
        }
    }
}
