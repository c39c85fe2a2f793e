/*
 * Mutable holder that a signal listener can fill so the dispatcher can read the result back.
 */
namespace Alsanor.Futurama
{
    public class ReturnValue<T>
    {
        public T value;
    }
}
