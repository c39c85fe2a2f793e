/*
 * StrangeIoC signal with no arguments, used only as a notification.
 */
using strange.extensions.signal.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class AddTouchesSignal : Signal { }
}
