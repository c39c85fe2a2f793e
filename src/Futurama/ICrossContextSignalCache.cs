/*
 * Holds a list of Strange base signals kept for use across contexts.
 */
namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using strange.extensions.signal.impl;

    public interface ICrossContextSignalCache
    {
        IList<BaseSignal> signals { get; }
    }
}
