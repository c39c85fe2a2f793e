using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Carries the data of the tutorial step to show.
    /// </summary>
    public class ShowTutorialStepSignal : Signal<TutorialViewData> { }
}
