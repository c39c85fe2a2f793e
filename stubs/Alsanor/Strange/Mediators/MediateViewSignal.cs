// Stand-in for Alsanor.Strange.Mediators.MediateViewSignal and its MediateView command (the maker's mediation layer).
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Alsanor.Strange.Mediators
{
    /// <summary>
    /// Dispatched with a view to create its mediator; bound to MediateView.
    /// </summary>
    public class MediateViewSignal : Signal<IMediatableView>
    {
    }

    /// <summary>
    /// Hands the dispatched view to the context's MediatorMapping.
    /// </summary>
    public class MediateView : Command
    {
        [Inject] public IMediatableView view { get; set; }
        [Inject] public IMediatorMapping mediatorMapping { get; set; }

        public override void Execute()
        {
            ((MediatorMapping)mediatorMapping).Mediate(view);
        }
    }
}
