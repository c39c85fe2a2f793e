/*
 * Runs the extra-moves popup. Init fills the objective icons and the title and missing texts,
 * shows either the normal or the event description container, and rebuilds one boost icon per
 * boost type. Write-only properties pass texts and flags on to labels, the offer button and the
 * offer panel. The button handlers raise onBuyMoves, onContinue and onShowOffer. These events are
 * invoked without a null check, so each one needs a subscriber before its button is pressed.
 */
using FyberPlugin;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using AlsanorCore;
using Alsanor.UI.MVC;

namespace Alsanor.Futurama
{
    public class ExtraMovesView : WireableView, IExtraMovesView
    {
        [SerializeField]
        public GameObject boostsContainer;

        [SerializeField]
        public GameObject boostViewPrefab;

        [SerializeField]
        public GameObject descriptionContainer;

        [SerializeField]
        public GameObject eventDescriptionContainer;

        [SerializeField]
        public TextMeshProUGUI titleLabel;

        [SerializeField]
        public TextMeshProUGUI missingLabel;

        [SerializeField]
        public TextMeshProUGUI buyMovesButtonLabel;

        [SerializeField]
        public TextMeshProUGUI buyMovesButtonPriceLabel;

        [SerializeField]
        public TextMeshProUGUI continueButtonLabel;

        [SerializeField]
        public TextMeshProUGUI descriptionLabel;
        [SerializeField]
        public TextMeshProUGUI descriptionLabelEvent;

        [SerializeField]
        public ObjectiveCollectionView objectiveIconContainer;

        public OfferPanelView offerPanel;
        public GameObject offerButton;

        public event Action onBuyMoves;
        public event Action onContinue;
        public event Action onShowOffer;

        public string descriptionText
        {
            set
            {
                descriptionLabel.text = value;
                // Both labels get the same text, so the description shows whichever container is
                // visible.
                descriptionLabelEvent.text = value;
            }
        }

        public string buttonBuyMovesText
        {
            set
            {
                buyMovesButtonLabel.text = value;
            }
        }
        public string buttonBuyMovesPriceText
        {
            set
            {
                buyMovesButtonPriceLabel.text = value;
            }
        }

        public string buttonContinueText
        {
            set
            {
                continueButtonLabel.text = value;
            }
        }

        public bool offerAviable
        {
            set
            {
                offerButton.gameObject.SetActive(value);
            }
        }

        public string offerType
        {
            set
            {
                offerPanel.type = value;
            }
        }

        public void Init(
            string titleText,
            string missingText,
            string captionText,
            IList<ObjectiveProgress> progress,
            IList<BoostType> boostTypes,
            bool eventActive
        )
        {
            // Objectives are shown with their failed icon enabled.
            objectiveIconContainer.showObjectiveFailedIcon = true;
            objectiveIconContainer.UpdateProgressViews(progress, false);

            titleLabel.text = titleText;
            missingLabel.text = missingText;

            // Exactly one of the two description containers is visible.
            descriptionContainer.SetActive(!eventActive);
            eventDescriptionContainer.SetActive(eventActive);

            PlaceIcons(boostTypes, captionText);
        }

        private void PlaceIcons(IList<BoostType> boostTypes, string captionText)
        {
            // Remove previously placed boosts
            foreach (Transform child in boostsContainer.transform)
            {
                // Unity's Destroy takes effect at the end of the frame, so the old icons stay in
                // the hierarchy next to the new ones until then.
                UnityEngine.Object.Destroy(child.gameObject);
            }

            // Add all boosts
            foreach (BoostType boostType in boostTypes)
            {
                GameObject boostViewGo = Instantiate(boostViewPrefab);
                // Passing false keeps the prefab's local layout under the container instead of
                // preserving its world position.
                boostViewGo.transform.SetParent(boostsContainer.transform, false);
                boostViewGo.transform.localPosition = Vector3.zero;

                ExtraMovesBoostView boostView = boostViewGo.GetComponent<ExtraMovesBoostView>();
                boostView.Init(boostType, string.Empty);
            }
        }

        public void OnBuyMoves()
        {
            // Throws a NullReferenceException if nothing has subscribed to onBuyMoves.
            onBuyMoves();
        }

        public void OnContinue()
        {
            onContinue();
        }

        public void OnShowOffer()
        {
            onShowOffer();
        }

        void OnDestroy()
        {
            // Drops the prefab reference when the view is destroyed.
            boostViewPrefab = null;
        }
    }
}
