/*
 * Queues Action calls and runs them one at a time through HasNext and ExecuteNext.
 */
namespace Alsanor.Futurama
{
    public interface ICommandQueue
    {
        void Add(System.Action commandCall);
        bool HasNext();
        void ExecuteNext();
    }
}
