using System;
using Alsanor.Futurama;

namespace Alsanor.Futurama.Service.Headless
{
    /// <summary>
    /// No server answers, so the time is never validated and the device's UTC time is used as
    /// the trusted minimum time.
    /// </summary>
    public class HeadlessTimeService : ITimeService
    {
        public HeadlessTimeService() {}

        public DateTime currentMinTime
        {
            get { return Alsanor.ThreadSafe.Time.UtcNow(); }
        }

        public bool isTimeValidated
        {
            get { return false; }
        }
    }
}
