/*
 * Setup takes the event type. The mediator pushes title, description, button and moves texts, plus
 * countdown day, hour, minute and second value and label pairs. Close is the only event.
 */
namespace Alsanor.Futurama
{
    using System;

    public interface IEventInfoView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onClose;

        string titleText { set; }
        string buttonText { set; }
        string descriptionText { set; }
        string countdownCaptionText { set; }
        string daysValueText { set; }
        string daysLabelText { set; }
        string hoursValueText { set; }
        string hoursLabelText { set; }
        string minutesValueText { set; }
        string minutesLabelText { set; }
        string secondsValueText { set; }
        string secondsLabelText { set; }
        string movesLabelText { set; }

        void Setup(EventTypeId eventType);
    }
}
