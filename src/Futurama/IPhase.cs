/*
 * A phase collects IFuturamaSystem instances through Add, which returns an IPhase so calls can be
 * chained, and runs through Enter, Start, Update, Stop and Finish.
 */
namespace Alsanor.Futurama
{
    public interface IPhase
    {
        bool isRunning { get; }
        void Enter();
        void Start();
        IPhase Add(IFuturamaSystem system);
        void Update();
        void Stop();
        void Finish();
    }
}
