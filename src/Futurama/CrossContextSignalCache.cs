namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using strange.extensions.signal.impl;

    /// <summary>
    /// Collects the signals a game context binds its commands to, so the app can reach them.
    /// </summary>
    public class CrossContextSignalCache : ICrossContextSignalCache
    {
        public CrossContextSignalCache()
        {
            signals = new List<BaseSignal>();
        }

        public IList<BaseSignal> signals { get; private set; }
    }
}
