/*
 * Hosts an ad wheel and a diamond wheel, both instantiated from prefabs under this window, and
 * switches between them. Awake starts with the ad wheel shown and the diamond wheel inactive.
 * AnimateSwitchWheel picks its direction from whether the diamond wheel's GameObject is active. It
 * points currentWheel at the incoming wheel, hides the other, swaps which switch button is
 * enabled, waits for the hide animation if asked, and then shows the incoming wheel.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public class SpinWindowView : WireableView, ISpinWindowView 
    {
        public class ViewData
        {
            public GetAdSpinStatus.Status status;
            public System.Collections.Generic.List<Settings.AdSpin.Prize> prizes;
            public int numberOfJackpotSpins;
            public int numberOfJackpotSegments;
            public bool animate;
            public JackpotProgressView.JackpotViewData jackpotData;
            public int jackPotRewardIndex;
        }

        public DiamondWheelView diamondViewPrefab;
        public AdSpinView adViewPrefab;
        public AdSpinView adView { get; private set; }
        public DiamondWheelView diamondView { get; private set; }
        public ISpinView currentWheel { get; private set; }

        private void Awake()
        {
            adView = Instantiate(adViewPrefab);
            adView.transform.SetParent(transform);

            diamondView = Instantiate(diamondViewPrefab);
            diamondView.transform.SetParent(transform);
            diamondView.gameObject.SetActive(false);

            currentWheel = adView;
            // Passes the same flag that AnimateSwitchWheel passes as animate, so the first wheel
            // appears without animation.
            adView.Show(false);
        }

        private void OnDestroy()
        {
        }

        public void ToggleActiveWheel(bool animate)
        {
            // Unity cannot start a coroutine on an inactive object, so the toggle is ignored while
            // the window is hidden. Stopping coroutines first cancels a switch that is still
            // waiting on a hide animation.
            if (gameObject != null && gameObject.activeInHierarchy && gameObject.activeSelf)
            {
                StopAllCoroutines();
                StartCoroutine(AnimateSwitchWheel(animate));
            }
        }

        /// <summary>
        /// Switches immediately, with no animation and no change to the switch buttons, and
        /// deactivates the ad wheel's object outright.
        /// </summary>
        public void ShowDiamondWheel()
        {
            adView.gameObject.SetActive(false);
            currentWheel = diamondView;
            diamondView.Show(true);
        }

        private System.Collections.IEnumerator AnimateSwitchWheel(bool animate)
        {
            // A missing wheel or switch button ends the switch without changing anything.
            if (diamondView == null || adView == null || diamondView.switchWheelButton == null || adView.switchWheelButton == null)
            {
                yield break;
            }

            if (!diamondView.gameObject.activeSelf)
            {
                // currentWheel changes before the hide starts, so it already names the incoming
                // wheel during the animation.
                currentWheel = diamondView;
                adView.Hide(animate);
                adView.switchWheelButton.enabled = false;
                diamondView.switchWheelButton.enabled = true;

                if (animate)
                {
                    while (adView.isAnimating)
                    {
                        yield return null;
                    }
                }

                diamondView.Show(animate);
            }
            else
            {
                currentWheel = adView;
                diamondView.Hide(animate);
                diamondView.switchWheelButton.enabled = false;
                adView.switchWheelButton.enabled = true;

                if (animate)
                {
                    while (diamondView.isAnimating)
                    {
                        yield return null;
                    }
                }

                adView.Show(animate);
            }
        }
    }
}
