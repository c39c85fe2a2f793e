using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The view of the "Game" screen: the container the app adds the game to. The round's HUD,
    /// which it holds, is mediated through it.
    /// </summary>
    public class GameContainerView : MediatableView, IGameContainerView
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// As a managed view does, it leaves its root's registry, so the next game gets a new
        /// container.
        /// </summary>
        public override void Remove()
        {
            IUIRootView root = GetComponentInParent(typeof(IUIRootView)) as IUIRootView;
            if (root != null)
            {
                root.attachedPrefabs.Remove(viewId);
            }
            base.Remove();
        }
    }
}
