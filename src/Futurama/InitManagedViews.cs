using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Hands the context view's UI roots to the flow, which creates the screens' views under them.
    /// </summary>
    public class InitManagedViews : Command
    {
        [Inject]
        public IContextView contextView { get; set; }

        [Inject]
        public IUIFlow uiFlow { get; set; }

        public override void Execute()
        {
            uiFlow.uiRootViews = contextView.GetUIRootViews();
        }
    }
}
