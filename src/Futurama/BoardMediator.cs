/*
 * Links the board view to the game's signals and state. Incoming signals for touch colliders and
 * view components are forwarded to the view, and GameStarted switches input on. The view's drag
 * and tap indices become HandleDragInput and HandleTapInput dispatches. A drag start counts as a
 * drag only in the ReceivingInput phase; in any other phase it is handled as a tap. _target
 * remembers the last dispatched target, so each new target cell produces one PairData. OnRemove
 * switches input off and undoes each subscription made in OnRegister.
 */
using UnityEngine;

using strange.extensions.context.api;

using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class BoardMediator : Mediator<IBoardView>
    {
        #region Injections
        [Inject] public AddViewComponentSignal      addViewComponent { get; set; }
        [Inject] public AddTouchColliderSignal      addTouchCollider { get; set; }
        [Inject] public GameStartedSignal           gameStarted { get; set; }
        [Inject] public HandleDragInputSignal       handleDragInput { get; set; }
        [Inject] public HandleTapInputSignal        handleTapInput { get; set; }
        [Inject] public IGamePhases                 phases { get; set; }
        [Inject] public ICurrentMove                move { get; set; }
        [Inject] public IBoard                      board { get; set; }
        #endregion
        #region Members
        /// <summary>
        /// This is the last target index dispatched in the current drag. Resetting it to
        /// int.MinValue at drag start makes sure the first valid target is sent.
        /// </summary>
        private int _target;
        #endregion
        #region Mediator callbacks
        public override void OnRegister()
        {
            addTouchCollider.AddListener(view.AddTouchCollider);
            addViewComponent.AddListener(AddViewComponent);
            gameStarted.AddListener(GameStarted);
            view.onDragStarted += OnDragStarted;
            view.onDragged += OnDragged;
            view.onTapped += OnTapped;
            base.OnRegister();
        }

        public override void OnRemove()
        {
            // Input is turned off before unsubscribing, so the view stops raising events for this
            // mediator.
            view.acceptingInput = false;
            addTouchCollider.RemoveListener(view.AddTouchCollider);
            addViewComponent.RemoveListener(AddViewComponent);
            gameStarted.RemoveListener(GameStarted);
            view.onDragStarted -= OnDragStarted;
            view.onDragged -= OnDragged;
            view.onTapped -= OnTapped;
            base.OnRemove();
        }
        #endregion
        #region Private methods
        private void GameStarted()
        {
            view.acceptingInput = true;
        }

        private void OnDragStarted(int startIndex)
        {
            // In other phases _target is left as it was, and the start index goes out as a tap.
            if (phases.currentType == PhaseType.ReceivingInput)
            {
                _target = int.MinValue;
                move.dragStarted = true;
            }
            else
            {
                OnTapped(startIndex);
            }
        }

        private void OnDragged(int originIndex, int targetIndex)
        {
            // This rejects the -1 from hits without a TouchIndex, and any index at or beyond
            // board.count.
            if ((originIndex < 0) || (targetIndex < 0) || (originIndex >= board.count) || (targetIndex >= board.count))
            {
                Log.DebugFormat("BOARD MEDIATOR : DRAG INDICES OUT OF RANGE ({0}/{1})", originIndex, targetIndex);
                return;
            }
            
            // Example: dragging from 3 over cells 4, 4, 5 dispatches (3,4) and (3,5). Moving back
            // to 4 then sends (3,4) again.
            if (_target != targetIndex)
            {
                _target = targetIndex;

                PairData pair = new PairData(originIndex, targetIndex);
                handleDragInput.Dispatch(pair);
            }
        }

        private void OnTapped(int index)
        {
            handleTapInput.Dispatch(index);
        }

        private void AddViewComponent(ViewComponent comp, string id)
        { 
            // The view created from the prefab id is stored back on the component it belongs to.
            comp.view = view.CreateViewComponent(comp.prefabId, id);
        }
        #endregion
    }
}
