/*
 * StrangeIoC signal that passes two float values to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class TriggerCameraShakeSignal : Signal<float, float> { }
}
