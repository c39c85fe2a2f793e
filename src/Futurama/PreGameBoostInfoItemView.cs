/*
 * Shows one entry in the pre-game boost info list: a title, a description, a lock icon and a
 * single boost icon. The boost icon is chosen from an unlocked set or a locked set by the entry's
 * type and locked flag.
 */
using Strange.Extensions.Injector;
using Strange.Extensions.Mediation.Impl;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class PreGameBoostInfoItemView : MonoBehaviour
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI descriptionLabel;
        public GameObject[] boostIcons;
        public GameObject[] lockedBoostIcons;
        public GameObject lockIcon;

        public void Setup(PreGameBoostInfoMediator.ViewData data)
        {
            titleLabel.text = data.title;
            descriptionLabel.text = data.description;
            lockIcon.SetActive(data.locked);

            // Index 0 is PrechargeCompanion, 1 is ColorSort and 2 is SuperDroneBulletBombRainbow.
            // At most one icon across both arrays turns on; for example, a locked ColorSort shows
            // only lockedBoostIcons[1]. An array shorter than three is left untouched.
            if (boostIcons.Length >= 3) {
                boostIcons[0].SetActive(data.type == BoostType.PrechargeCompanion && !data.locked);
                boostIcons[1].SetActive(data.type == BoostType.ColorSort && !data.locked);
                boostIcons[2].SetActive(data.type == BoostType.SuperDroneBulletBombRainbow && !data.locked);
            }

            if (lockedBoostIcons.Length >= 3) {
                lockedBoostIcons[0].SetActive(data.type == BoostType.PrechargeCompanion && data.locked);
                lockedBoostIcons[1].SetActive(data.type == BoostType.ColorSort && data.locked);
                lockedBoostIcons[2].SetActive(data.type == BoostType.SuperDroneBulletBombRainbow && data.locked);
            }
        }
    }
}
