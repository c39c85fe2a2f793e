/*
 * Rating prompt view: five set-only texts and three events for rating, declining and reminding
 * later.
 */
using System;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
   public interface IRateUsView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
   {
      event Action onRateUs;
      event Action onDecline;
      event Action onRemindMeLater;

      string titleText { set; }
      string captionText { set; }
      string rateUsText { set; }
      string declineText { set; }
      string remindMeLaterText { set; }
   }
}
