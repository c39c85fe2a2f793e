using System;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Strange.Mediators;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Headless
{
    /// <summary>
    /// The game scene's part of the host: for the headless views, the views loading the game
    /// scene would create; in either start, the input that reaches the scene's views during a
    /// round.
    /// </summary>
    public partial class Host
    {
        private GameObject _sceneObjects;

        /// <summary>
        /// The headless game view and the views the game scene holds (built as the game prefab
        /// holds them), each mediated by the round's context, as the scene's views are.
        /// </summary>
        private void LoadGame()
        {
            _gameView = new HeadlessGameView();
            _gameView.Awake();
            _game = ((CrossContext)_gameView.context).injectionBinder;
            _sceneObjects = Placeholders.PlaceParts(typeof(GameView), "GameScene");
            GameView.MediateParts(_sceneObjects.transform, _game.GetInstance<MediateViewSignal>().Dispatch);
        }

        private void DropGame()
        {
            if (_sceneObjects != null)
            {
                UnityEngine.Object.Destroy(_sceneObjects);
            }
            _sceneObjects = null;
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

        /// <summary>
        /// The board, which takes no touch while a screen over the round covers it (the round's
        /// banners aside), as a popup covers the layers below.
        /// </summary>
        private GameObject BoardObject()
        {
            var board = SceneView<BoardView>("no round is running").gameObject;
            if (RoundCovered())
            {
                throw new ArgumentException("the round is covered by " + TopLayer());
            }
            return board;
        }

        /// <summary>
        /// The scene's shown view of that type; an action that needs it is refused without one.
        /// </summary>
        private static T SceneView<T>(string refusal) where T : UnityEngine.Object
        {
            var view = UnityEngine.Object.FindObjectOfType<T>();
            if (view == null)
            {
                throw new ArgumentException(refusal);
            }
            return view;
        }

        private GameObject TouchCollider(int index)
        {
            foreach (var touch in BoardObject().GetComponentsInChildren<TouchIndex>())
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
            if (Array.IndexOf(new[] { "companion", "boost", "accept", "cancel", "info" }, words[0]) < 0)
            {
                return false;
            }
            BoardObject();
            var companion = SceneView<CompanionView>("no companion is shown");
            var boosts = SceneView<BoostsView>("no boost buttons are shown");
            var bubble = SceneView<BoostBubbleView>("no boost bubble is shown");
            switch (words[0])
            {
                case "companion":
                    Press(companion.buttonView.activateButton, "the companion button", companion.ActivateCompanion);
                    break;
                case "boost":
                    Need(words, 2, "boost TYPE");
                    var button = Array.Find(boosts.boostButtons, b => b.type.ToString() == words[1]);
                    if (button == null)
                    {
                        throw new ArgumentException("no boost button " + words[1] + " (" + string.Join(", ", Array.ConvertAll(boosts.boostButtons, b => b.type)) + ")");
                    }
                    button.Activate();
                    break;
                case "accept":
                    // The bubble's button for a boost without cells, the HUD's once the cells
                    // are picked.
                    if (boosts.acceptButton.activeInHierarchy)
                    {
                        bubble.AcceptBoost();
                        break;
                    }
                    Press(bubble.acceptButton, "an accept button", bubble.AcceptBoost);
                    break;
                case "info":
                    // The open bubble's info button.
                    if (!bubble.speechBubbleContainer.activeInHierarchy)
                    {
                        throw new ArgumentException("no boost bubble is open");
                    }
                    bubble.ShowBoostInfo();
                    break;
                default:
                    // The open bubble's cancel button: the companion's, else the boost's.
                    if (companion.cancelButton.activeInHierarchy)
                    {
                        companion.CancelCompanion();
                        break;
                    }
                    Press(bubble.cancelButton, "a cancel button", bubble.CancelBoost);
                    break;
            }
            return true;
        }

        /// <summary>
        /// A button takes a press only while it is shown and enabled, as Unity's would; the press
        /// calls its handler.
        /// </summary>
        private static void Press(Behaviour button, string name, Action onClick)
        {
            if (!button.enabled || !button.gameObject.activeInHierarchy)
            {
                throw new ArgumentException(name + " takes no press now");
            }
            onClick();
        }
    }
}
