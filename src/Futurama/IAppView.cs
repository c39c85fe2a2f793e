namespace Alsanor.Futurama
{
    using strange.extensions.context.impl;
    using Alsanor.Strange.Mediators;
    using Entitas;

    /// <summary>
    /// OnAppStarted and AddGame are declared here; the rest comes from the inherited view
    /// interfaces.
    /// </summary>
    public interface IAppView : IContextView, IMediatableView
    {
        void OnAppStarted();
        void AddGame(string resourceName);
    }
}
