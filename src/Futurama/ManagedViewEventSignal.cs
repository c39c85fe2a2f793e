using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Carries a screen event as "&lt;screen&gt;!&lt;event&gt;", or "!&lt;event&gt;" for the current screen.
    /// </summary>
    public class ManagedViewEventSignal : Signal<string> { }
}
