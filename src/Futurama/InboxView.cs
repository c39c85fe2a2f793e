/*
 * Inbox screen view that forwards row selections from its scroll view to InboxMediator as
 * onItemSelected. It also switches between the message list and a centered status panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Strange.Mediators;
using TMPro;

namespace Alsanor.Futurama
{
	public class InboxView
		: MediatableView, IInboxView
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI statusLabel;
		public Button facebookLoginButton;
		public GameObject centerPanel;
		public InboxScrollView scrollView;

		public event Action<List<string>, string> onItemSelected = delegate {};

		public string titleText 	{ set { titleLabel.text = value; } }
		public string statusText	{ set { statusLabel.text = value; } }

		protected override void Start()
		{
			base.Start();
			// Subscribed in Start, so the scroll view's selections reach the mediator only after
			// this view has started.
			scrollView.onSelected += OnMessageSelected;
		}

		private void OnMessageSelected (List<string> ids, string type)
		{
			onItemSelected (ids, type);
		}

		public void RefreshMessages (List<GroupedRequestsViewData> viewData)
		{
			scrollView.Init (viewData);
		}

		/// <summary>
		/// The login button is shown only when the mediator asks for it, which happens when the
		/// player is not logged into Facebook.
		/// </summary>
		public void ShowEmptyMessage(string statusText, bool showFacebookLogin)
		{
			centerPanel.SetActive (true);
			this.statusText = statusText;
			facebookLoginButton.gameObject.SetActive (showFacebookLogin);
		}

		public void HideEmptyMessage()
		{
			// Only the status panel is hidden; the rows are set separately by RefreshMessages.
			centerPanel.SetActive (false);
		}
	}
}
