// Stand-in for Alsanor.Strange.Mediators.Mocks.HeadlessMediatableView (the maker's mediation layer): a view with no game object, for running without Unity.
using System;

namespace Alsanor.Strange.Mediators.Mocks
{
    /// <summary>
    /// Mediate raises mediate; Remove raises cleanUp, as there is no game object to destroy.
    /// </summary>
    public class HeadlessMediatableView : IMediatableView
    {
        public event Action<IMediatableView> mediate;
        public event Action cleanUp;

        public string viewId { get; set; }

        public void Mediate(IMediatableView view)
        {
            if (mediate != null)
            {
                mediate(view);
            }
        }

        public void Remove()
        {
            if (cleanUp != null)
            {
                cleanUp();
            }
        }

        public Type GetViewType()
        {
            return GetType();
        }
    }
}
