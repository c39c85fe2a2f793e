/*
 * Yes or no view with four set-only texts and onYes and onNo events for the answer.
 */
using System;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
   public interface ILikeUsView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
   {
      event Action onYes;
      event Action onNo;

      string titleText { set; }
      string captionText { set; }
      string yesText { set; }
      string noText { set; }
   }
}
