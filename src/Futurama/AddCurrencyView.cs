/*
 * Shows the currency shop list in Unity UI. It serves as the data source of a VerticalTableView
 * and maps each package entry to a reusable list cell whose layout depends on the entry's runtime
 * type. The mediator writes the texts through the setters and supplies entries through
 * SetPackages. Cell selection, close and retry are forwarded as events, with buy clicks carrying
 * the entry's id. StarterPackData and OfferPackData derive from BuckPackData, so they are tested
 * before the standard fallback.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;

namespace Alsanor.Futurama
{
    public class AddCurrencyView : WireableView, ITableViewDataSource, IAddCurrencyView
    {
        public int spacing;
        public int itemsXOffset;

        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI errorMessageLabel;
        public TextMeshProUGUI retryButtonLabel;
        public GameObject paymentsUnavailablePanel;

        public AddCurrencyListItemView itemViewPrefab;
        public VerticalTableView tableView;

        private List<AddCurrencyMediator.PackageData> _packages;

        public event Action                  onClose;
        public event Action<int>             onBuyClick;
        public event Action                  onRetry;

        public string                        titleText
        {
            set { titleLabel.text = value; }
        }

        public string                        captionText
        {
            set { errorMessageLabel.text = value; }
        }

        public string                        retryText
        {
            set { retryButtonLabel.text = value; }
        }

        /// <summary>
        /// Stored rather than pushed to a label; used when standard cells are filled.
        /// </summary>
        public string                        freeText { private get; set; }
        public string                         popularText { private get; set; }

        private void Awake()
        {
            // Registered in Awake so the table asks this view for cell counts, sizes and cells.
            tableView.dataSource = this;
        }

        public int GetNumberOfCellsForTableView(TableViewBase tableView)
        {
            // Zero before SetPackages runs or after it gets null, so the table stays empty.
            return _packages == null ? 0 : _packages.Count;
        }

        public Vector2 GetSizeForCellInTableView(TableViewBase tableView, int index)
        {
            var data = _packages[index];

            // Row height comes from the prefab panel matching the entry type. Derived types are
            // checked before the BuckPackData fallback.
            var prefab = data is AddCurrencyMediator.StarterPackData ? itemViewPrefab.startPackPanel :
                         data is AddCurrencyMediator.OfferPackData ? itemViewPrefab.offerPanel :
                         data is AddCurrencyMediator.DailyBucksPackData ? itemViewPrefab.dailyBucksPanel :itemViewPrefab.standardPanel;
            return new Vector2(tableView.TableContentWidth, (prefab.transform as RectTransform).rect.height);
        }

        public TableViewCell GetCellForIndexInTableView(TableViewBase tableView, int index)
        {
            // A reused cell keeps the handler it was given on creation, so each cell subscribes
            // only once.
            var item = tableView.GetReusableCell(itemViewPrefab.reuseIdentifier) as AddCurrencyListItemView;

            if (item == null)
            {
                item = Instantiate(itemViewPrefab);
                item.onItemSelected += OnItemSelected;
            }

            // Guards against the table asking for a row beyond the current list; the cell is then
            // returned unfilled.
            if (index < _packages.Count)
            {
                var data = _packages[index];

                item.id = data.id;

                if (data is AddCurrencyMediator.StarterPackData)
                {
                    var starterPackData = data as AddCurrencyMediator.StarterPackData;
                    item.InitStarterPack(starterPackData.starterPack.content, starterPackData.caption);
                    item.starterPackPrice.text = starterPackData.price;
                }
                else if (data is AddCurrencyMediator.OfferPackData)
                {
                    var offerPackData = data as AddCurrencyMediator.OfferPackData;
                    item.InitOffer(offerPackData.offerPackage.items, offerPackData.caption);
                    item.offerPrice.text = offerPackData.price;
                }
                else if (data is AddCurrencyMediator.DailyBucksPackData)
                {
                    var dailyBucksPackData = data as AddCurrencyMediator.DailyBucksPackData;
                    item.InitDailyBucks(dailyBucksPackData);
                }
                else
                {
                    // Anything not matched above is treated as a standard BuckPackData.
                    var bucksData = data as AddCurrencyMediator.BuckPackData;
                    item.InitStandardPanel();
                    item.amountLabel.text = bucksData.amount.ToString();
                    item.priceLabel.text = bucksData.price;
                    item.extraAmountLabel.gameObject.SetActive(bucksData.extraAmount > 0);
                    // The text is set even when the label is hidden: extraAmount 20 with freeText
                    // "free" gives "+ 20 free".
                    item.extraAmountLabel.text = string.Format("+ {0} {1}", bucksData.extraAmount, freeText);
                    item.popularChoiceLabel.transform.parent.gameObject.SetActive(bucksData.popularChoice);
                    item.popularChoiceLabel.text = popularText;

                    // For standard packs the id is the index in the mediator's currency product
                    // list.
                    item.SetSpriteForId(bucksData.id);
                }
            }
            else
            {
                Log.Warning("ADD CURRENCY VIEW : REQUEST CELL INDEX OUT OF RANGE " + index);
            }

            return item;
        }

        public void CleanUp()
        {

        }

        public void ShowRetryButton(bool visible)
        {
            paymentsUnavailablePanel.SetActive(visible);
        }

        public void SetPackages(List<AddCurrencyMediator.PackageData> packages)
        {
            Log.InfoFormat("ADD CURRENCY VIEW : Set packages in view. Count: {0}", packages == null ? 0 : packages.Count);

            // Replaces the whole list and reloads the table; null is accepted and shows no rows.
            _packages = packages;
            tableView.ReloadData();
        }

        /// <summary>
        /// The value is the package id assigned to the cell, not necessarily its row index. The
        /// mediator switches on it.
        /// </summary>
        private void OnItemSelected(int selectedIndex)
        {
            if (onBuyClick != null)
            {
                onBuyClick(selectedIndex);
            }
        }

        public void CloseClicked()
        {
            if (onClose != null)
            {
                onClose();
            }
        }

        public void OnRetry()
        {
            if(onRetry != null)
            {
                onRetry();
            }
        }

        private void OnDestroy()
        {
            itemViewPrefab = null;
        }

    }
}
