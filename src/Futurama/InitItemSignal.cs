/*
 * Payload-free signal: dispatching it hands no data to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class InitItemSignal : Signal { }
}
