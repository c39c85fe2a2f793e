/*
 * The view for the daily bucks claim screen. Setup rebuilds the grid of day cells from a list of
 * states. SetButtonState only swaps the claim button's material. UI actions forward to the onClaim
 * and onClose events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
	public class DailyBucksClaimView : WireableView, IDailyBucksClaimView
	{
		public DailyBuckCellView cellPrefab;
		public Transform grid;

		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI claimButtonLabel;
		public TextMeshProUGUI infoLabel;
		public Image claimButtonImage;

		public Material disabledButtonMaterial;
		
		public event Action onClose = () => {};
		public event Action onClaim = () => {};

		public string titleText
		{
			set { titleLabel.text = value; }
		}

		public string claimButtonText
		{
			set { claimButtonLabel.text = value; }
		}

		public string infoText
		{
			set { infoLabel.text = value; }
		}

		// -- Public method
		public void Setup (List<DailyBuckCellView.State> cellStates, string bucksAmount)
		{
			// Existing cells are removed first, so each call draws exactly one cell per state.
			grid.RemoveAllChildren ();
			int cellCount = cellStates.Count;
			for (int i = 0; i < cellCount; i++)
			{
				var newCell = ViewUtilitites.CreateChildObjectFromPrefab (cellPrefab.gameObject, grid.gameObject);
				
				var component = newCell.GetComponent<DailyBuckCellView>();
				component.SetState (cellStates [i]);
				// Labels are 1-based: the first cell shows "1".
				component.cellIndex = (i + 1).ToString();
				component.bucksAmount = bucksAmount;
			}
		}

		public void SetButtonState(bool canClaim)
		{
			// A null material puts back the image's default look. The button still raises onClaim
			// when disabled, and the mediator checks again.
			claimButtonImage.material = canClaim ? null : disabledButtonMaterial;
		}

		// -- UI Actions
		public void OnClaim()
		{
			onClaim ();
		}

		public void OnClose()
		{
			onClose ();
		}
	}
}
