/*
 * StrangeIoC signal that passes a single bool to its listeners.
 */
namespace Alsanor.Futurama
{
    public class EditorModeChangedSignal : strange.extensions.signal.impl.Signal<bool>
    {
    }
}
