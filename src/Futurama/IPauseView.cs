/*
 * Pause view: it raises resume, quit, replay, button and close sound events plus onSound with a
 * string and a bool; InitSound sets the music and sound states.
 */
using System;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
   public interface IPauseView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
   {
      event Action onResume;
      event Action onQuit;
      event Action onReplay;
      event Action<string, bool> onSound;
      event Action playButtonSound;
      event Action playCloseSound;
      string pausedTitleText { set; }

      void InitSound(bool musicIsOn, bool soundIsOn);
   }
}
