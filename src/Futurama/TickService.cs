namespace Alsanor.Futurama
{
    using UnityEngine;

    using Alsanor.Signals;

    
    /// <summary>
    /// The TickerService will update the injected <see cref="ITimeTicker"/> each frame. 
    /// You only need to update objects that use <see cref="TimeService">SBS timer</see>. 
    /// For the rest of your objects <see cref="Time.deltaTime">default delta time</see> is fine.
    /// </summary>
    public class TickService : MonoBehaviour, ITickService
    {
        const float SLOW_UPDATE_INTERVAL = 0.2f;        // 200ms
        float _currentSlowUpdateDelay;

        public ITimeTicker timeTicker { private get; set; }

        public FrameUpdateSignal frameUpdateSignal { get; set; }
        public SlowUpdateSignal slowUpdateSignal { get; set; }

        /// <summary>
        /// Runs in LateUpdate, after the frame's Update calls. The ticker advances before the frame
        /// signal, so listeners already see this frame's time.
        /// </summary>
        void LateUpdate()
        {
            if (this.timeTicker != null)
            {
                this.timeTicker.Update(Time.deltaTime);
            }

            if (this.frameUpdateSignal != null)
            {
                this.frameUpdateSignal.Dispatch();
            }

            // The slow interval only accumulates while a slow signal is set; without it, the
            // ticker's SlowUpdate never runs either.
            if (this.slowUpdateSignal != null)
            {
                this._currentSlowUpdateDelay += Time.deltaTime;
                // The comparison is strict, and the actual elapsed time is passed on. At 60 fps
                // this fires every 13 frames with about 0.217 s.
                if (this._currentSlowUpdateDelay > SLOW_UPDATE_INTERVAL)
                {
                    if (this.timeTicker != null)
                    {
                        this.timeTicker.SlowUpdate(this._currentSlowUpdateDelay);
                    }

                    this.slowUpdateSignal.Dispatch(this._currentSlowUpdateDelay);
                    // The overshoot past the interval is dropped, not carried into the next
                    // interval.
                    this._currentSlowUpdateDelay = 0f;
                }
            }
        }
    }
}
