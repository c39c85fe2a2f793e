/*
 * Abstract base for views that run without a scene. Awake asks the subclass's CreateContext for a
 * context and stores it. GetContext and context both return that field, so both are null until
 * Awake has run. GetUIRootViews returns one fresh HeadlessUIRootView per call. That root reports
 * type None and a new empty prefab map on each read. Its CreateSubView only logs the prefab id and
 * returns null.
 */
using Alsanor.Futurama.Model;
using Alsanor.Futurama.Service;
using strange.extensions.context.impl;
using Alsanor.Strange.Logging.Framework;
using Alsanor.Strange.Mediators;
using strange.extensions.context.api;
using Alsanor.Strange.Mediators.Mocks;

namespace  Alsanor.Futurama
{
    public abstract class HeadlessContextView : HeadlessMediatableView, IContextView, IHeadlessContextView
    {
        protected IHeadlessFuturamaContext _context;

        protected abstract IHeadlessFuturamaContext CreateContext();

        protected HeadlessContextView() {}

        public IFuturamaContext GetContext()
        {
            return _context;
        }

        public IHeadlessFuturamaContext context
        {
            get { return _context; }
        }

        /// <summary>
        /// Must run before any caller reads context or GetContext; before that, both give null.
        /// </summary>
        public virtual void Awake()
        {
            _context = CreateContext();
        }
        
        public IUIRootView[] GetUIRootViews()
        {
            return new IUIRootView[]{ new HeadlessUIRootView() };
        }

        public void SetTargetFrameRate(int targetFrameRate) {}
        
    }

    public class HeadlessUIRootView : IUIRootView
    {
        public HeadlessUIRootView () {}

        public UIScreenTypeId rootType
        {
            get { return UIScreenTypeId.None; }
        }

        public System.Collections.Generic.IDictionary<string, IMediatableView> attachedPrefabs
        {
            get { return new System.Collections.Generic.Dictionary<string, IMediatableView>(); }
        }

        /// <summary>
        /// Callers get null for every prefab id and have to handle a missing sub-view.
        /// </summary>
        public IMediatableView CreateSubView (string prefabId)
        {
            Log.Info("IGNORING SUB VIEW CREATION " + prefabId);
            return null;
        }
    }
}
