/*
 * Signal passing a world index and a bool holder that listeners can fill.
 */
namespace Alsanor.Futurama
{
    public class CheckWorldAssetAvailableSignal : strange.extensions.signal.impl.Signal<int, ReturnValue<bool>>
    {
    }
}
