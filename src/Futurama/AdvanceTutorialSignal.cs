using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Takes no arguments. Moves the tutorial on to its next step.
    /// </summary>
    public class AdvanceTutorialSignal : Signal { }
}
