/*
 * Shows a banner for a boost chosen before the game. It starts hidden, picks ray art for the
 * screen orientation, sets the text and an icon by boost type, then shows itself after a short
 * delay and fires its Animator. The precharge boost also spawns a liquid effect, and
 * OnAnimationFinished destroys the banner and that effect together.
 */
using UnityEngine;
using TMPro;

namespace Alsanor.Solvovio
{

    public class PreGameBoostBannerView : MonoBehaviour
    {
        public GameObject slurmLiquidPrefab;

        public TextMeshPro bannerText;

        public Sprite crappyMealIcon;
        public Sprite compulseezIcon;
        public Sprite superSlurmIcon;

        public SpriteRenderer icon;
        public SpriteRenderer iconOutline;

        public GameObject landscapeRayContainer;
        public GameObject portraitRayContainer;

        private GameObject slurm;

        public void Awake()
        {
            gameObject.SetActive(false);

            // Requires an object tagged "Services" with a ScreenOrientationService; only the two
            // landscape orientations count as landscape, and every other value picks the portrait
            // rays.
            ScreenOrientationService orientationService = GameObject.FindGameObjectWithTag("Services").GetComponent<ScreenOrientationService>();

            bool landscape = orientationService.currentOrientation == ScreenOrientation.LandscapeLeft || orientationService.currentOrientation == ScreenOrientation.LandscapeRight;

            landscapeRayContainer.SetActive(landscape);
            portraitRayContainer.SetActive(!landscape);
        }

        public void Init(string text, BoostType type)
        {
            // Don't show banners for these boosts
            if(type == BoostType.RainbowDaysEvent) {
                // Returning here skips DelayedPlay, so the banner that Awake made inactive stays
                // hidden.
                return;
            }

            bannerText.text = text;

            // Other boost types leave the icon sprites unchanged.
            switch (type)
            {
                case BoostType.ColorSort:
                    icon.sprite = iconOutline.sprite = compulseezIcon;
                    break;

                case BoostType.SuperDroneBulletBombRainbow:
                    icon.sprite = iconOutline.sprite = crappyMealIcon;
                    break;

                case BoostType.PrechargeCompanion:
                    icon.sprite = iconOutline.sprite = superSlurmIcon;
                    break;
            }

            if (type == BoostType.PrechargeCompanion)
            {
                // The effect is spawned 1.4 seconds after Init, while the banner is shown after
                // 0.1 seconds.
                Invoke("CreateSlurmEffect", 1.4f);
            }

            Invoke("DelayedPlay", 0.1f);

        }

        public void OnAnimationFinished()
        {
            // Also destroys the liquid effect spawned by CreateSlurmEffect along with the banner.
            Destroy(this.gameObject);
            Destroy(slurm);
        }

        private void CreateSlurmEffect()
        {
            if (slurmLiquidPrefab != null)
            {
                slurm = (GameObject)GameObject.Instantiate(slurmLiquidPrefab);
            }
        }

        private void DelayedPlay()
        {
            gameObject.SetActive(true);
            GetComponent<Animator>().SetTrigger("Show");
        }

        private void OnDestroy()
        {
            slurmLiquidPrefab = null;
        }
    }

}
