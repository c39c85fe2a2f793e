using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Carries the component that needs a view, then the id of the view to create.
    /// </summary>
    public class AddViewComponentSignal : Signal<ViewComponent, string> { }
}
