using System;
using Alsanor.Foundation.Json;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    /// <summary>
    /// One screen of the UI flow, keyed by its id in IUIFlow.screens. Besides the prefab it holds
    /// the screen's view state, which the flow keeps even when no view is ever created, and the
    /// view once one exists.
    /// </summary>
    public class UIScreen
    {
        /// <summary>
        /// Raised by the flow after viewState has changed. The screen's mediator listens to it.
        /// </summary>
        public event Action viewStateChanged;

        /// <summary>
        /// Resources path of the screen's prefab; it is also the view's viewId.
        /// </summary>
        public string prefabId { get; private set; }

        public UIScreenTypeId rootType { get; private set; }

        public UIFlow.ViewState viewState { get; set; }

        /// <summary>
        /// The screen's view, created the first time the screen is shown; null while there is none.
        /// </summary>
        public IMediatableView view { get; set; }

        public void Update(JSONNode data)
        {
            prefabId = data.GetString("prefabId");
            rootType = (UIScreenTypeId)Enum.Parse(typeof(UIScreenTypeId), data.GetString("rootType", UIScreenTypeId.UGUI.ToString()));
        }

        public void NotifyViewStateChanged()
        {
            if (viewStateChanged != null)
            {
                viewStateChanged();
            }
        }
    }
}
