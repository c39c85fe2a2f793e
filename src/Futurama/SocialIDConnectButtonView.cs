/*
 * Unity view for the social sign-in button. It exposes the setters its mediator uses and raises
 * onClick when OnLogin is called.
 */
using System;
using UnityEngine;

namespace Alsanor.Futurama
{
	using Alsanor.Strange.Mediators;

	public class SocialIDConnectButtonView : MediatableView, ISocialIDConnectButtonView
    {
		public bool useLogout;
		public TMPro.TextMeshProUGUI loginButtonLabel;
        public GameObject googlePlayIcon;
        public GameObject gameCenterIcon;
        public GameObject busyIcon;

		public event Action onClick
		{
			add { _onClick += value; }
			remove { _onClick -= value; }
		}

		public bool canLogout
		{
			get { return useLogout; }
		}

		public string loginButtonText
		{
			// Setting the text is skipped when no label is assigned.
			set { if(loginButtonLabel) { loginButtonLabel.text = value; } }
		}

		public bool isActive
		{
			// Uses _button from Awake and toggles only the Button component, not visibility.
			set { _button.enabled = value; }
		}

		public bool isVisible
		{
			set { gameObject.SetActive(value); }
		}

		UnityEngine.UI.Button _button;

		protected override void Awake()
		{
			// Fetched first because the isActive setter below depends on it.
			_button = GetComponent<UnityEngine.UI.Button>();
			
            isVisible = true;
            isActive = true;
            SetSocialIconActive(true);
            busyIcon.SetActive(false);

            base.Awake();
		}

		private void SetSocialIconActive(bool active)
		{
			googlePlayIcon.SetActive(active);
            gameCenterIcon.SetActive(false);
		}

		private event Action _onClick = delegate {  };

		public void OnLogin()
		{
			// The empty initial delegate lets this run with no subscribers.
			_onClick();
		}
	}
}
