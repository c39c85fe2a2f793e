/*
 * Lays out an offer package as a horizontal row of item views centred on x = 0, with a plus sign
 * between each pair, after destroying the previous children. Each item gets a type string that
 * selects its child graphic and an amount text. Unlimited-lives amounts are minutes and are
 * formatted through the localization service as minutes, hours, or both. That service is looked up
 * once on the object tagged "Services" and then cached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class OfferItemsView : MonoBehaviour
    {
        public Transform contentContainer;
        public OfferItemView itemPrefab;
        public GameObject plusPrefab;

        private LocalizationService _localizationService;
        private LocalizationService localizationService
        {
            get
            {
                // The tag lookup runs only on first use; later calls return the cached component.
                if (_localizationService == null)
                {
                    _localizationService = GameObject
                        .FindGameObjectWithTag("Services")
                        .GetComponent<LocalizationService>();
                }  
                return _localizationService;
            }
        }

        public void InitContent(List<OfferPackageData.Item> items)
        {
            foreach (Transform child in contentContainer)
            {
                Destroy(child.gameObject);
            }

            // The widths come from the prefabs' sizeDelta, so every item and every plus sign is
            // assumed to be that wide.
            var itemWidth = (itemPrefab.transform as RectTransform).sizeDelta.x;
            var plusWidth = (plusPrefab.transform as RectTransform).sizeDelta.x;

            // Example: 3 items 100 wide and plus signs 40 wide give a full width of 300 + 80 =
            // 380. The start is -190, so the items are placed at -190, -50 and 90, and the plus
            // signs at -90 and 50.
            var fullWidth = items.Count * itemWidth + (items.Count - 1) * plusWidth;
            var xPos = -fullWidth / 2;

            for (var i = 0; i < items.Count; i++)
            {
                if (i > 0)
                {
                    var plus = GameObject.Instantiate(plusPrefab);
                    // The local position is set after parenting, so it is measured in
                    // contentContainer's space.
                    plus.transform.SetParent(contentContainer);
                    (plus.transform as RectTransform).localPosition = new Vector3(xPos, 0, 0);
                    xPos += plusWidth;
                }

                var item = items[i];
                var itemView = GameObject.Instantiate(itemPrefab.gameObject).GetComponent<OfferItemView>();
                itemView.transform.SetParent(contentContainer);
                (itemView.transform as RectTransform).localPosition = new Vector3(xPos, 0, 0);

                itemView.type = GetViewType(item);
                itemView.amount = FormatAmount(item);
                xPos += itemWidth;
            }
        }

        string FormatAmount(OfferPackageData.Item item)
        {
            var amountString = (item.itemType == OfferPackageData.ItemTypeId.UnlimitedLives) ? 
                FormatMinutes(item.amount) : 
                item.amount.ToString();
            return amountString;
        }

        static string GetViewType(OfferPackageData.Item item)
        {
            // Boosts and cards use their subtype name to pick the child graphic; unlimited lives
            // and any other type use the item type name.
            switch (item.itemType)
            {
                case OfferPackageData.ItemTypeId.Boost:
                    return item.boostType.ToString();
                case OfferPackageData.ItemTypeId.Card:
                    return item.cardTier.ToString();
                case OfferPackageData.ItemTypeId.UnlimitedLives:
                //passby
                default:
                    return item.itemType.ToString();
            }
        }

        string FormatMinutes(int amount)
        {
            // Example: 45 gives the minutes text, and 60 also takes this branch. 120 gives the
            // hours text with 2. 90 gives the combined text with 1 hour and 30 minutes.
            if(amount <  61)
            {
                return localizationService.GetText("ui_offer_item_unlimited_lives_min", amount);
            }
            else if (amount % 60 == 0)
            {
                return localizationService.GetText("ui_offer_item_unlimited_lives_hours", amount / 60);
            }
            else
            {
                return localizationService.GetText("ui_offer_item_unlimited_lives_min_hours", amount / 60, amount % 60);
            }
        }
    }
}
