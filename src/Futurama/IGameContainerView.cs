namespace Alsanor.Futurama
{
    using Alsanor.Strange.Mediators;

    /// <summary>
    /// The container the game round lives in. Show and Hide show and hide the board with it.
    /// </summary>
    public interface IGameContainerView : IMediatableView
    {
        void Show();
        void Hide();
    }
}
