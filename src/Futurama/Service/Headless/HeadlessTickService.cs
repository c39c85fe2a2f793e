/*
 * Tick service with injected frame and slow update signals; an assigned ticker is discarded.
 */
using Alsanor.Futurama;
using Alsanor.Futurama.Service;
namespace Alsanor.Futurama.Service.Headless
{
    public class HeadlessTickService : ITickService
    {
        public HeadlessTickService()
        {
        }
        
        /// <summary>
        /// The setter discards the value, and there is no getter.
        /// </summary>
        public ITimeTicker timeTicker { set {} }

        [Inject]
        public FrameUpdateSignal frameUpdateSignal { get; set; }

        [Inject]
        public SlowUpdateSignal slowUpdateSignal { get; set; }
    }
}
