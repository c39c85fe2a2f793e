using Alsanor.Strange.Mediators;
using hollywoood;
using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The context view of the game scene, which the app adds to itself when the game screen
    /// shows. It starts the round's context, the same one the headless game view starts, and it is
    /// the game container that shows and hides the board.
    /// </summary>
    public class GameView : ContextView, IContextView, IGameContainerView
    {
        /// <summary>
        /// The round's context is up once it is built, so the views the scene holds are mediated
        /// right away, before anything the app shows with the game asks for them.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            MediateParts(transform, Mediate);
        }

        /// <summary>
        /// Passes each view the scene holds to mediate: the game view's own, or the headless
        /// game view's context's for the same parts.
        /// </summary>
        public static void MediateParts(Transform scene, System.Action<IMediatableView> mediate)
        {
            foreach (Transform part in scene)
            {
                var view = part.GetComponent(typeof(IMediatableView)) as IMediatableView;
                if (view != null)
                {
                    mediate(view);
                }
            }
        }

        public override IFuturamaContext GetContext()
        {
            return new HeadlessGameContext(this);
        }

        public IUIRootView[] GetUIRootViews()
        {
            return GetComponentsInChildren<UGUIRootView>();
        }

        public void Show()
        {
            gameObject.GetComponentInChildren<BoardView>(true).gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.GetComponentInChildren<BoardView>(true).gameObject.SetActive(false);
        }
    }
}
