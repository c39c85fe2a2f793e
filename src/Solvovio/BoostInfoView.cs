/*
 * Displays a boost's title, description and icon. Text setters write straight to labels, while
 * boostType is only stored until Refresh turns it into icon visibility. OnClose is the button hook
 * that raises onClose.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
    public interface IBoostInfoView : IWireableView
    {
        event Action onClose;

        string titleText { set; }
        string descriptionText { set; }
        string backButtonText { set; }
        BoostType boostType { set; }

        void OnClose();
    }

    public class BoostInfoView : WireableView, IBoostInfoView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI backButtonLabel;
        public GameObject[] icons;

        public event Action onClose;

        public string titleText
        {
            set => titleLabel.text = value;
        }

        public string descriptionText
        {
            set => descriptionLabel.text = value;
        }

        public string backButtonText
        {
            set => backButtonLabel.text = value;
        }

        /// <summary>
        /// The stored type is applied only when Refresh is called.
        /// </summary>
        public BoostType boostType { private get; set; }

        public PreGameBoostInfoMediator.ViewData[] viewData { private get; set; }

        public override void Refresh()
        {
            // Icons are matched by fixed index: 0 is SuperDroneDelivery, 1 is Hailstorm and 2 is
            // TileClear. With fewer than three icons nothing changes. Any other boost type hides
            // all three.
            if (icons.Length >= 3)
            {
                icons[0].SetActive(boostType == BoostType.SuperDroneDelivery);
                icons[1].SetActive(boostType == BoostType.Hailstorm);
                icons[2].SetActive(boostType == BoostType.TileClear);
            }
        }

        public void OnClose()
        {
            // Invoked without a null check; a subscriber is required.
            onClose();
        }
    }
}
