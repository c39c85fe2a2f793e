/*
 * Hosts one of two child view prefabs, portrait or landscape, and swaps between them as the screen
 * orientation changes. SetOrientation maps the requested orientation to Portrait or LandscapeLeft
 * and destroys the current child, raising tearDown. It then instantiates the matching prefab
 * stretched over this object and raises wireUp. Both events are invoked without null checks, so a
 * subscriber must be attached before the first orientation is set.
 */
using Alsanor.Strange.Mediators;
using System;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class OrientatedView : MediatableView, IOrientatedView
    {
        public event Action wireUp;
        public event Action tearDown;

        public IMediatableView currentView
        {
            get { return _currentView; }
        }

        public WireableView _portraitScreen;
        public WireableView _landscapeScreen;

        bool hasLandscapeScreen { get { return _landscapeScreen != null; } }

        protected WireableView _currentView;

        protected ScreenOrientation _currentOrientation;

        protected override void OnDestroy ()
        {
            _landscapeScreen = null;
            _portraitScreen = null;

            base.OnDestroy();
        }

        public override System.Type GetViewType()
        {
            // The view type is taken from the portrait prefab, so that prefab must be assigned and
            // must carry an IMediatableView component.
            return _portraitScreen.GetComponent(typeof(IMediatableView)).GetType();
        }

        public virtual void SetOrientation(ScreenOrientation newOrientation)
        {
            ScreenOrientation newFilteredOrientation = FilterOrientation(newOrientation);

            // Skips rebuilding when the filtered orientation is unchanged and a child exists; for
            // example, LandscapeRight after LandscapeLeft keeps the current child.
            if (newFilteredOrientation == _currentOrientation && _currentView != null)
            {
                return;
            }

            _currentOrientation = newFilteredOrientation;

            CleanupCurrentView();

            if (_currentOrientation == ScreenOrientation.Portrait)
                InstantiateOrientatedView(_portraitScreen);
            else if( _currentOrientation == ScreenOrientation.LandscapeLeft )
                InstantiateOrientatedView(_landscapeScreen);
            else
                Log.Warning("ORIENTATED VIEW : UNKNOWN ORIENTATION " + newFilteredOrientation, string.Empty);
            
            wireUp();
        }

        public void CleanupCurrentView()
        {
            if (_currentView != null)
            {
                tearDown();
                UnityEngine.Object.Destroy(_currentView.gameObject);
                _currentView = null;
            }
        }

        ScreenOrientation FilterOrientation(ScreenOrientation newOrientation)
        {
            // Without a landscape prefab every orientation maps to Portrait; with one, both
            // landscape sides map to LandscapeLeft and all others to Portrait.
            ScreenOrientation orientation = ScreenOrientation.Portrait;

            if (hasLandscapeScreen)
            {
                // views leave upside down rotation out
                if (newOrientation == ScreenOrientation.LandscapeRight || newOrientation == ScreenOrientation.LandscapeLeft)
                    orientation = ScreenOrientation.LandscapeLeft;
            }

            return orientation;
        }

        protected virtual void InstantiateOrientatedView(WireableView prefab)
        {
            _currentView = (GameObject.Instantiate(prefab.gameObject) as GameObject).GetComponent<WireableView>();
            _currentView.orientatedView = this;

            // Passing false keeps the prefab's local layout under this parent instead of
            // preserving its world position.
            _currentView.transform.SetParent (this.transform, false);
            _currentView.transform.localPosition = Vector3.zero;

            (_currentView.transform as RectTransform).SetToStreched ();
        }
    }
}
