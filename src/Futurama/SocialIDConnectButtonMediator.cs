/*
 * Mediator that keeps a social sign-in button's label and state in step with the identity service.
 * The label is refreshed on register, on login status changes and on language changes. A click
 * disables the button, then either signs out or forces identity validation.
 */
namespace Alsanor.Futurama
{
	using Alsanor.Strange.Mediators;

	public class SocialIDConnectButtonMediator : Mediator<ISocialIDConnectButtonView>
	{
		bool _removed;

		[Inject]
		public ISocialIdentityService socialIdentityService { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public SocialIDLoginStatusChangedSignal socialIDLoginStatusChanged { get; set; }

		[Inject]
		public LanguageChangedSignal languageChanged { get; set; }

		public override void OnRegister()
		{
			view.onClick += OnClick;

			socialIDLoginStatusChanged.AddListener(UpdateLoginLabel);
			languageChanged.AddListener(OnLanguageChanged);

			UpdateLoginLabel(socialIdentityService.loginState);

			base.OnRegister();
		}

		public override void OnRemove()
		{
			_removed = true;

			view.onClick -= OnClick;

			socialIDLoginStatusChanged.RemoveListener(UpdateLoginLabel);
			languageChanged.RemoveListener(OnLanguageChanged);

			base.OnRemove();
		}

		void OnLanguageChanged()
		{
			UpdateLoginLabel(socialIdentityService.loginState);
		}

		void UpdateLoginLabel(SocialIdentityService.LoginState state)
		{
			// Re-enables the button that OnClick disabled, so it stays inert until a status or
			// language change arrives.
			view.isActive = true;

			// The key is localized each time, which is why a language change reruns this method.
			var textKey = state == SocialIdentityService.LoginState.LoggedIn ? "button_logout" : "button_login";
			view.loginButtonText = localizationService.GetText(textKey);

			// When the view cannot log out, the button is shown only while logged out; a LoggedIn
			// state hides it.
			if(! view.canLogout) {
				view.isVisible = ! (state == SocialIdentityService.LoginState.LoggedIn);
			}
		}

		void OnClick()
		{
			// Disabled until the next UpdateLoginLabel call to stop repeated clicks while the
			// request runs.
			view.isActive = false;

			if(socialIdentityService.loginState == SocialIdentityService.LoginState.LoggedIn) {
				socialIdentityService.SignOut();
				return;
			}

			socialIdentityService.ForceValidateIdentities();
		}
	}
}
