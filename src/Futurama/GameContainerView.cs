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
        /// The flow removes the screen at once: it leaves its root's prefabs, so the next game
        /// screen gets a container of its own, and it goes now, so its mediator removes the game
        /// before the next one is added.
        /// </summary>
        public override void Remove()
        {
            IUIRootView root = GetComponentInParent(typeof(IUIRootView)) as IUIRootView;
            if (root != null)
            {
                root.attachedPrefabs.Remove(viewId);
            }
            DestroyImmediate(gameObject);
        }
    }
}
