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
    /// The game scene's part of the host: the views loading the game scene would create, and the
    /// input that reaches them during a round.
    /// </summary>
    public partial class Host
    {
        private OrientatedView _companionView;
        private BoostsView _boostsView;
        private BoostBubbleView _boostBubbleView;
        private GameObject _sceneObjects;

        private void LoadGame()
        {
            _gameView = new HeadlessGameView();
            _gameView.Awake();
            _game = ((CrossContext)_gameView.context).injectionBinder;
            var boardObject = new GameObject("Board");
            _boardView = boardObject.AddComponent<BoardView>();
            CreateHUD();
            foreach (IMediatableView view in new IMediatableView[] { _boardView, _companionView, _boostsView, _boostBubbleView })
            {
                _game.GetInstance<MediateViewSignal>().Dispatch(view);
            }
        }

        /// <summary>
        /// The round's HUD as the game scene holds it, with the fields its prefabs set: the
        /// camera (which shakes when the companion is charged), the companion (an orientated
        /// view that builds its layout from a prefab), the boost buttons and the boost bubble.
        /// Each is built inactive and then activated, so Awake finds its fields set.
        /// </summary>
        private void CreateHUD()
        {
            _sceneObjects = new GameObject("GameScene");
            _sceneObjects.SetActive(false);
            Part<CameraShake>(_sceneObjects, "GameCamera").gameObject.AddComponent<Camera>();

            var prefabs = Child(_sceneObjects, "Prefabs");
            prefabs.SetActive(false);
            var companion = Part<CompanionView>(prefabs, "CompanionView");
            companion.buttonView = Part<CompanionButtonView>(companion.gameObject, "Button");
            companion.buttonView.activateButton = companion.buttonView.gameObject.AddComponent<Button>();
            companion.buttonView.effectContainer = Child(companion.buttonView.gameObject, "Effect");
            companion.buttonView.buttonImage = companion.buttonView.gameObject.AddComponent<Image>();
            companion.buttonView.buttonImageDisabled = Part<Image>(companion.buttonView.gameObject, "Disabled");
            companion.buttonView.buttonImagePressed = Part<Image>(companion.buttonView.gameObject, "Pressed");
            companion.progressView = Part<CompanionProgressView>(companion.gameObject, "Progress");
            companion.progressView.bar = Part<CompanionProgressBarsView>(companion.progressView.gameObject, "Bar");
            companion.progressView.bar.progressSprite = companion.progressView.bar.gameObject.AddComponent<Image>();
            companion.characterComponent = Part<CharacterComponent>(companion.gameObject, "Character");
            companion.characterComponent.characterImage = Part<Image>(companion.characterComponent.gameObject, "Image");
            companion.bubbleView = Part<BubbleView>(companion.gameObject, "Bubble");
            companion.bubbleView.bubbleAnimation = companion.bubbleView.gameObject.AddComponent<Animation>();
            companion.bubbleLabel = Part<TextMeshProUGUI>(companion.bubbleView.gameObject, "Text");
            companion.cancelButton = Child(companion.bubbleView.gameObject, "Cancel");
            companion.finger = Child(companion.gameObject, "Finger");
            companion.scoreEffectLabel = Part<TextMeshProUGUI>(companion.gameObject, "ScoreEffect");
            companion.celebrationAnimations = new[] { "celebration_1" };
            _companionView = Part<OrientatedView>(_sceneObjects, "Companion");
            _companionView._portraitScreen = companion;

            _boostsView = Part<BoostsView>(_sceneObjects, "Boosts");
            _boostsView.bubble = Child(_boostsView.gameObject, "Bubble");
            _boostsView.bubble.SetActive(false);
            _boostsView.acceptButton = Child(_boostsView.gameObject, "Accept");
            _boostsView.acceptButton.SetActive(false);
            var types = new[] { BoostType.TileClear, BoostType.Hailstorm, BoostType.SuperDroneDelivery, BoostType.ItemSwap };
            _boostsView.boostButtons = Array.ConvertAll(types, type => BoostButton(_boostsView.gameObject, type));

            _boostBubbleView = Part<BoostBubbleView>(_sceneObjects, "BoostBubble");
            _boostBubbleView.helpIcons = Array.ConvertAll(types, type => Child(_boostBubbleView.gameObject, "Help" + type));
            _boostBubbleView.speechBubbleContainer = Child(_boostBubbleView.gameObject, "SpeechBubble");
            _boostBubbleView.infoBubbleLabel = Part<TextMeshProUGUI>(_boostBubbleView.speechBubbleContainer, "Info");
            _boostBubbleView.buttonLabel = Part<TextMeshProUGUI>(_boostBubbleView.speechBubbleContainer, "ButtonLabel");
            _boostBubbleView.acceptButton = Part<Button>(_boostBubbleView.speechBubbleContainer, "Accept");
            _boostBubbleView.cancelButton = Part<Button>(_boostBubbleView.speechBubbleContainer, "Cancel");
            _boostBubbleView.bubbleView = Part<BubbleView>(_boostBubbleView.gameObject, "Bubble");
            _boostBubbleView.bubbleView.bubbleAnimation = _boostBubbleView.bubbleView.gameObject.AddComponent<Animation>();
            _sceneObjects.SetActive(true);
        }

        private static BoostButtonView BoostButton(GameObject parent, BoostType type)
        {
            var button = Part<BoostButtonView>(parent, type.ToString());
            button.type = type;
            button.stateSetups = Array.ConvertAll((BoostButtonView.State[])Enum.GetValues(typeof(BoostButtonView.State)), state => new BoostButtonView.StateVO { state = state, buttonStateContainer = Child(button.gameObject, state.ToString()) });
            button.amountLabel = Part<TextMeshProUGUI>(button.gameObject, "Amount");
            button.freeLabel = Part<TextMeshProUGUI>(button.gameObject, "Free");
            button.button = button.gameObject.AddComponent<Button>();
            button.tube = Part<SkeletonAnimation>(button.gameObject, "Tube");
            return button;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static T Part<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        private void DropGame()
        {
            if (_boardView != null)
            {
                UnityEngine.Object.Destroy(_boardView.gameObject);
                UnityEngine.Object.Destroy(_sceneObjects);
            }
            _boardView = null;
            _companionView = null;
            _boostsView = null;
            _boostBubbleView = null;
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
            if (Array.IndexOf(new[] { "companion", "boost", "accept", "cancel" }, words[0]) < 0)
            {
                return false;
            }
            BoardObject();
            var companion = (CompanionView)_companionView.currentView;
            switch (words[0])
            {
                case "companion":
                    Press(companion.buttonView.activateButton, "the companion button", companion.ActivateCompanion);
                    break;
                case "boost":
                    Need(words, 2, "boost TYPE");
                    var button = Array.Find(_boostsView.boostButtons, b => b.type.ToString() == words[1]);
                    if (button == null)
                    {
                        throw new ArgumentException("no boost button " + words[1] + " (" + string.Join(", ", Array.ConvertAll(_boostsView.boostButtons, b => b.type)) + ")");
                    }
                    button.Activate();
                    break;
                case "accept":
                    // The bubble's button for a boost without cells, the HUD's once the cells
                    // are picked.
                    if (_boostsView.acceptButton.activeInHierarchy)
                    {
                        _boostBubbleView.AcceptBoost();
                        break;
                    }
                    Press(_boostBubbleView.acceptButton, "an accept button", _boostBubbleView.AcceptBoost);
                    break;
                default:
                    // The open bubble's cancel button: the companion's, else the boost's.
                    if (companion.cancelButton.activeInHierarchy)
                    {
                        companion.CancelCompanion();
                        break;
                    }
                    Press(_boostBubbleView.cancelButton, "a cancel button", _boostBubbleView.CancelBoost);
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
