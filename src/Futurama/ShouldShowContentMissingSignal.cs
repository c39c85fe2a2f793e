/*
 * Signal passing an int, a bool and a prompt holder that listeners can fill.
 */
namespace Alsanor.Futurama
{
    public class ShouldShowContentMissingSignal : strange.extensions.signal.impl.Signal<int, bool, ReturnValue<ShouldShowContentMissing.ContentMissingPrompt>>
    {
    }
}
