using System;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Strange.Mediators;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Headless
{
    /// <summary>
    /// The game scene's part of the host: the views loading the game scene would create, and the
    /// input that reaches them during a round.
    /// </summary>
    public partial class Host
    {

        private void LoadGame()
        {
            _gameView = new HeadlessGameView();
            _gameView.Awake();
            _game = ((CrossContext)_gameView.context).injectionBinder;
            var boardObject = new GameObject("Board");
            _boardView = boardObject.AddComponent<BoardView>();
            _game.GetInstance<MediateViewSignal>().Dispatch(_boardView);
        }

        private void DropGame()
        {
            if (_boardView != null)
            {
                UnityEngine.Object.Destroy(_boardView.gameObject);
            }
            _boardView = null;
            _gameView = null;
            _game = null;
        }

        private void Drag(int origin, int target)
        {
            var data = new PointerEventData(EventSystem.current);
            data.pointerPressRaycast = new RaycastResult { gameObject = TouchCollider(origin) };
            data.pointerCurrentRaycast = data.pointerPressRaycast;
            ExecuteEvents.Execute<IBeginDragHandler>(BoardObject(), data, (h, d) => h.OnBeginDrag((PointerEventData)d));
            data.pointerCurrentRaycast = new RaycastResult { gameObject = TouchCollider(target) };
            ExecuteEvents.Execute<IDragHandler>(BoardObject(), data, (h, d) => h.OnDrag((PointerEventData)d));
        }

        private void Tap(int index)
        {
            var data = new PointerEventData(EventSystem.current);
            data.pointerPress = TouchCollider(index);
            data.pointerCurrentRaycast = new RaycastResult { gameObject = data.pointerPress };
            ExecuteEvents.Execute<IPointerClickHandler>(BoardObject(), data, (h, d) => h.OnPointerClick((PointerEventData)d));
        }

        private GameObject BoardObject()
        {
            if (_boardView == null)
            {
                throw new ArgumentException("no round is running");
            }
            return _boardView.gameObject;
        }

        private GameObject TouchCollider(int index)
        {
            foreach (var touch in _boardView.GetComponentsInChildren<TouchIndex>())
            {
                if (touch.index == index)
                {
                    return touch.gameObject;
                }
            }
            throw new ArgumentException("no board cell " + index);
        }

        /// <summary>
        /// An action on the round's views other than a swap or a tap; false when there is none
        /// of that name.
        /// </summary>
        private bool RunRoundAction(string[] words)
        {
            return false;
        }
    }
}
