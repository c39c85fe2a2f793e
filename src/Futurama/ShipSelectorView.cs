/*
 * Shows a carousel of ship models on a circular layout, with the text and buttons for whichever
 * ship sits at the layout's center. Setup rebuilds all ship instances from a list of ShipViewData
 * and centers the current ship. MoveLeft and MoveRight shift the layout and call Refresh. Refresh
 * updates labels, icons and buttons, restarts the spin for the centered ship and retints every
 * ship by its distance from the center. Swipes and button presses only raise onNext, onPrevious,
 * onClose and onSelect; the view does not move itself, so MoveLeft or MoveRight must be called
 * from outside.
 */
using DG.Tweening;
using Lib.Graphic;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class ShipSelectorView : DragableView , IShipSelectorView
    {

        public SpaceshipView shipPrefab;
        public Transform shipContainer;
        public CircularLayout shipLayout;
        public FacebookConnectButtonView facebookButton;
        public Button selectButton;
        public Color lockedTint;
        public Color focusTint;
        public Color secoundTint;
        public Color thirdTint;
        public Color backrowTint;
        public TMPro.TextMeshProUGUI titleLabel;
        public TMPro.TextMeshProUGUI shipNameLabel;
        public TMPro.TextMeshProUGUI infoLabel;
        public TMPro.TextMeshProUGUI buttonLabel;
        public GameObject lockedIcon;
        public GameObject collectionIcon;

        /// <summary>
        /// Empty default delegates let the UI handlers raise these events without null checks.
        /// </summary>
        public event Action onNext = delegate { };
        public event Action onPrevious = delegate { };
        public event Action onClose = delegate { };
        public event Action<ShipId> onSelect = delegate { };

        public String titleText
        {
            set { titleLabel.text = value; }
        }

        public String shipNameText
        {
            set { shipNameLabel.text = value; }
        }

        public String infoText
        {
            set { infoLabel.text = value; }
        }

        public String buttonText
        {
            set { buttonLabel.text = value; }
        }

        /// <summary>
        /// Degrees per second around the world up axis, so the centered ship turns once every 10
        /// seconds.
        /// </summary>
        const float ROTATION_SPEED = 36;
        private List<ShipViewData> _shipViewData;
        private SpaceshipView[] _ships;
        private Sequence _tweenSquence;

        public class ShipViewData
        {
            public ShipId shipSkin;
            public bool unlocked;
            public bool selected;

            public Ships.UnlockType unlockType;
            public String shipNameText;
            public String shipUnlockInfoText;
            public String buttonText;
        }

        /// <summary>
        /// Each instance's array index matches its position in shipData. Refresh, RefreshHighlight
        /// and OnSelect rely on this when they index both by the layout's center index. If
        /// currentShip is not in the list, index 0 is centered.
        /// </summary>
        public void Setup(List<ShipViewData> shipData, ShipId currentShip)
        {
            _shipViewData = shipData;
            
            int shipCount = shipData.Count;
            _ships = new SpaceshipView[shipCount];
            var currentShipIndex = 0;

            // Removes instances from an earlier Setup so the container holds only this list's
            // ships, in list order.
            shipContainer.transform.RemoveAllChildren();

            for (var i = 0; i < shipCount; i++)
            {
                // create ship object
                var shipObj = ViewUtilitites.CreateChildObjectFromPrefab(shipPrefab.gameObject, shipContainer.gameObject);
                _ships[i] = shipObj.GetComponent<SpaceshipView>();
                _ships[i].SetShip(shipData[i].shipSkin.ToString());

                if (shipData[i].shipSkin == currentShip)
                {
                    currentShipIndex = i;
                }
            }

            // Centers the layout on the current ship before the first Refresh reads centerIndex.
            shipLayout.Init(currentShipIndex);
            Refresh();
        }

        public void MoveRight()
        {
            shipLayout.MoveRight();
            Refresh();
        }

        public void MoveLeft()
        {
            shipLayout.MoveLeft();
            Refresh();
        }

        public void Refresh()
        {
            // Stops the previous ship's spin before a new one starts, so only the centered ship
            // rotates. A ship that leaves the center keeps the angle it had reached.
            StopAllCoroutines();
            var currentIndex = shipLayout.centerIndex;
            var shipData = _shipViewData[currentIndex];

            shipNameText = shipData.shipNameText;
            infoText = shipData.shipUnlockInfoText;
            buttonText = shipData.buttonText;
            lockedIcon.SetActive(!shipData.unlocked);
            collectionIcon.SetActive(shipData.unlockType == Ships.UnlockType.Collections);

            // The Facebook button replaces the select button only for a locked ship whose unlock
            // type is FacebookLogin. Every other ship, locked or not, shows the select button with
            // its own buttonText.
            facebookButton.gameObject.SetActive(!shipData.unlocked && shipData.unlockType == Ships.UnlockType.FacebookLogin);
            selectButton.gameObject.SetActive(shipData.unlocked || shipData.unlockType != Ships.UnlockType.FacebookLogin);
            StartCoroutine(RotateShipRoutine(currentIndex));
            RefreshHighlight();
        }

        /// <summary>
        /// Hides every ship instance and the lock icon. Refresh does not turn the ships back on; a
        /// new Setup creates fresh instances.
        /// </summary>
        public void PrepareHide()
        {
            var shipCount = _ships.Length;
            for (var i = 0; i < shipCount; ++i)
            {
                _ships[i].gameObject.SetActive(false);
            }
            lockedIcon.SetActive(false);
        }

        /// <summary>
        /// First resets all ships to the back-row tint with particles off, then tints two
        /// neighbours on each side, wrapping round the ring with Mod. With 5 ships and center 0,
        /// ships 1 and 4 get secoundTint and ships 2 and 3 get thirdTint. With fewer ships the sets
        /// overlap, and the later ±1 writes win over ±2. The center is written last, so it always
        /// ends with focusTint or lockedTint.
        /// </summary>
        public void RefreshHighlight()
        {
            var shipCount = _ships.Length;
            for (var i = 0; i < shipCount; ++i)
            {
                _ships[i].SetTint(backrowTint);
                _ships[i].SetParticlesActive(false);
            }

            var currentIndex = shipLayout.centerIndex;
            _ships[Mod((currentIndex + 2), shipCount)].SetTint(thirdTint);
            _ships[Mod((currentIndex - 2), shipCount)].SetTint(thirdTint);
            _ships[Mod((currentIndex + 1), shipCount)].SetTint(secoundTint);
            _ships[Mod((currentIndex - 1), shipCount)].SetTint(secoundTint);
            _ships[currentIndex].SetTint(_shipViewData[currentIndex].unlocked ? focusTint : lockedTint);
            _ships[currentIndex].SetParticlesActive(true);
        }

        /// <summary>
        /// Loops until StopAllCoroutines in the next Refresh, or until the GameObject is
        /// deactivated or destroyed.
        /// </summary>
        IEnumerator RotateShipRoutine(int shipIndex)
        {
            var ship = _ships[shipIndex];
            while (true)
            {
                // Scaling by Time.deltaTime keeps the speed frame-rate independent. World space
                // makes the ship spin around the global up axis, whatever its own tilt.
                ship.transform.Rotate(Vector3.up, ROTATION_SPEED * Time.deltaTime, Space.World);
                yield return null;
            }
        }

        //  IDraggableView Interface

        public override void OnGoRight()
        {
            // A drag to the right is reported as next, and a drag to the left as previous.
            OnNext();
        }

        public override void OnGoLeft()
        {
            OnPrevious();
        }

        //  UI

        public void OnNext()
        {
            onNext();
        }

        public void OnPrevious()
        {
            onPrevious();
        }

        public void OnClose()
        {
            onClose();
        }

        public void OnSelect()
        {
            // Sends the centered ship's skin id whether or not that ship is unlocked.
            onSelect(_shipViewData[shipLayout.centerIndex].shipSkin);
        }

        /// <summary>
        /// Gives a non-negative remainder. C#'s % keeps the sign of x, so -1 % 5 is -1; adding m
        /// and taking % again gives 4.
        /// </summary>
        private int Mod(int x, int m)
        {
            return (x % m + m) % m;
        }
    }
}
