/*
 * Signal passing an int and a state holder that listeners can fill.
 */
namespace Alsanor.Futurama
{
    public class GetContentMissingSignal : strange.extensions.signal.impl.Signal<int, ReturnValue<GetContentMissing.State>>
    {
    }
}
