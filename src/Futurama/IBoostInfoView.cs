/*
 * Shows a boost's type with title, description and back-button text, and raises a close event.
 */
namespace Alsanor.Futurama
{
    using System;

    public interface IBoostInfoView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;

        string titleText { set; }
        string descriptionText { set; }
        string backButtonText { set; }
        BoostType boostType { set; }
    }
}
