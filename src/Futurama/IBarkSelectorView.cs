/*
 * Raises next and previous events and redraws the selector from a bark key.
 */
using Alsanor.Strange.Mediators;
using System;

namespace Alsanor.Futurama
{
    public interface IBarkSelectorView : IWireableView, IMediatableView
    {
        event Action onNext;
        event Action onPrevious;

        void Refresh(string key);
    }
}
