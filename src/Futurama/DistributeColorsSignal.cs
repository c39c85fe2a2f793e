/*
 * Signal carrying a ReturnValue<bool> and a DistributeColors.ValueObject to listeners.
 */
using UnityEngine;

using Entitas;

using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class DistributeColorsSignal
            : Signal<ReturnValue<bool>, DistributeColors.ValueObject> { }
}
