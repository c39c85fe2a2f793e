/*
 * StrangeIoC signal that passes one bool to its listeners on dispatch.
 */
namespace Alsanor.Futurama
{
    public class ActivateEditorInputSignal : strange.extensions.signal.impl.Signal<bool>
    {
    }
}
