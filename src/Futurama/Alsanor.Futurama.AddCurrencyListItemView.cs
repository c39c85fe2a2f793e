/*
 * A table cell for one entry of a currency purchase list, which can show a standard, starter pack,
 * offer or daily bucks layout. Each Init method activates exactly one of the four panels and fills
 * only that panel's labels and item views from the data passed in. SetSpriteForId picks the amount
 * artwork, and the buy button reports the cell's id through onItemSelected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using TMPro;
using System.Collections.Generic;

namespace Alsanor.Futurama
{

    public class AddCurrencyListItemView : TableViewCell
    {
        /// <summary>
        /// Defaults to an empty action, so a click with no listener attached does nothing.
        /// </summary>
        public Action<Int32> onItemSelected = (int a)=>{};

        public TextMeshProUGUI amountLabel;
        public TextMeshProUGUI priceLabel;

        public GameObject[] amountSprites;

        public TextMeshProUGUI popularChoiceLabel;
        public TextMeshProUGUI extraAmountLabel;

        public TextMeshProUGUI captionLabel;
        public TextMeshProUGUI captionOfferLabel;

        public GameObject startPackPanel;
        public GameObject standardPanel;
        public GameObject offerPanel;
        public GameObject dailyBucksPanel;
        
        public TextMeshProUGUI starterPackPrice;
        public TextMeshProUGUI offerPrice;
        public OfferItemsView starterPackItemsView;
        public OfferItemsView offerItemsView;

        public TextMeshProUGUI dailyBucksTitleLabel;
        public TextMeshProUGUI dailyBucksUpToLabel;
        public TextMeshProUGUI dailyBucksDescriptionLabel;
        public TextMeshProUGUI dailyBucksPriceLabel;
        public TextMeshProUGUI dailyBucksTimeLeftLabel;
        public TextMeshProUGUI dailyBucksRunningLabel;
        public GameObject dailyBucksSubscriptionActivePanel;
        public GameObject offerBanner;

        /// <summary>
        /// Settable from outside but readable only here, where it is passed to onItemSelected.
        /// </summary>
        public Int32 id { private get; set; }

        /// <summary>
        /// Only switches panels and sets no labels.
        /// </summary>
        public void InitStandardPanel()
        {
            startPackPanel.SetActive(false);
            standardPanel.SetActive(true);
            offerPanel.SetActive(false);
            dailyBucksPanel.SetActive(false);
        }

        public void InitStarterPack(List<OfferPackageData.Item> content, string caption)
        {
            startPackPanel.SetActive(true);
            standardPanel.SetActive(false);
            offerPanel.SetActive(false);
            dailyBucksPanel.SetActive(false);
            // Item content and caption apply to the starter pack panel only; the offer layout uses
            // offerItemsView and captionOfferLabel instead.
            starterPackItemsView.InitContent(content);
            captionLabel.text = caption;
        }

        public void InitOffer(List<OfferPackageData.Item> content, string caption)
        {
            startPackPanel.SetActive(false);
            standardPanel.SetActive(false);
            offerPanel.SetActive(true);
            dailyBucksPanel.SetActive(false);
            offerItemsView.InitContent(content);
            captionOfferLabel.text = caption;
        }

        public void InitDailyBucks(AddCurrencyMediator.DailyBucksPackData data)
        {
            startPackPanel.SetActive(false);
            standardPanel.SetActive(false);
            offerPanel.SetActive(false);
            dailyBucksPanel.SetActive(true);
            
            // The active-subscription panel and the offer banner are driven by the same flag, so
            // exactly one of them shows.
            dailyBucksSubscriptionActivePanel.SetActive(data.subscriptionActive);
            offerBanner.SetActive(!data.subscriptionActive);
            
            dailyBucksTitleLabel.text = data.titleText;
            dailyBucksUpToLabel.text = data.upToText;
            dailyBucksPriceLabel.text = data.price;
            
            dailyBucksDescriptionLabel.text = data.description;
            dailyBucksRunningLabel.text = data.descriptionRunning;
            dailyBucksTimeLeftLabel.text = data.timeLeftText;
        }

        /// <summary>
        /// Shows only the sprite whose index equals id. For example, id 2 shows the third sprite,
        /// while an id outside 0 to Length - 1 hides them all.
        /// </summary>
        public void SetSpriteForId(Int32 id)
        {
            for (Int32 i = 0; i < amountSprites.Length; i++)
            {
                amountSprites[i].SetActive( i == id);
            }
        }

        public void OnBuyButtonClicked()
        {
            // onItemSelected starts as an empty action, so this check matters only if a caller
            // assigns null.
            if( onItemSelected != null )
            {
                onItemSelected(id);
            }
        }
    }
}
