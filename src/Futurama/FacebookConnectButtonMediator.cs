/*
 * Keeps a Facebook login button in step with the Facebook service. It relabels, enables or hides
 * the view on login, logout and language changes. On click it either logs in, or runs a logout
 * behind a loading screen and then returns to the world map. OnRemove drops exactly the
 * subscriptions OnRegister adds.
 */
using Alsanor.Strange.Mediators;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace Alsanor.Futurama
{
  public class FacebookConnectButtonMediator : Mediator<IFacebookConnectButtonView>
  {
    [Inject] public IFacebookService facebookService {get; set;}
    [Inject] public ILocalizationService localizationService {get; set;}
    [Inject] public TrackFunnelSignal trackFunnel { get; set; }
    [Inject] public LanguageChangedSignal languageChanged { get; set; }
    [Inject] public ILoadingScreenService loadingScreenService { get; set; }
    [Inject] public ManagedViewEventSignal managedViewEvent { get; set; }
    [Inject] public DelayedExecutionSignal delayedExecution { get; set; }

    public override void OnRegister()
    {
      view.onClick += OnClick;

      facebookService.onLogin += UpdateLoginLabel;
      facebookService.onLogout += UpdateLoginLabel;

      languageChanged.AddListener(OnLanguageChanged);

      // Called once at registration so the label reflects the current state before any event
      // arrives.
      UpdateLoginLabel();
      base.OnRegister();
    }

    public override void OnRemove()
    {
      view.onClick -= OnClick;

      facebookService.onLogin -= UpdateLoginLabel;
      facebookService.onLogout -= UpdateLoginLabel;

      languageChanged.RemoveListener(OnLanguageChanged);

      base.OnRemove();
    }

    private void OnLanguageChanged()
    {
      UpdateLoginLabel();
    }

    private void UpdateLoginLabel()
    {
      FacebookState state = facebookService.state;
      view.loginButtonText = localizationService.GetText(GetButtonLocalizationTextKey(state));
      // The button is disabled only while a login is in progress.
      view.isActive = (state == FacebookState.LoggingIn) ? false : true;

      // the login button should always be visible in settings
      if(!view.canLogout)
      {
        view.isVisible = (state == FacebookState.LoggedIn) ? false : true;
      }

    }

    private string GetButtonLocalizationTextKey(FacebookState state)
    {
      string key = string.Empty;

      // Start, Inbox and Popup each use one fixed label whatever the state. Settings, and any
      // other context, switch between the logout and login labels.
      switch(view.GetContext()) 
      {
        case FacebookConnectButtonView.Context.Start:
        key = "ui_start_facebook_login";
        break;
        case FacebookConnectButtonView.Context.Inbox:
        key = "ui_inbox_facebook_login";
        break;
        case FacebookConnectButtonView.Context.Popup:
        key = "ui_facebook_popup_button";
        break;
        case FacebookConnectButtonView.Context.Settings:
        default:
        key = (state == FacebookState.LoggedIn) ? "button_logout" : "button_login";
        break;
      }

      return key;
    }

    private void OnClick()
    {
      // Any state other than LoggedOut, LoggedIn included, takes the logout path.
      if(facebookService.state == FacebookState.LoggedOut)
      {
        facebookService.Login ();
      }
      else
      {
        loadingScreenService.StartLoading(() =>
        {
          // Subscribed just before Logout and removed again in OnLogout, so the handler runs for
          // this logout only.
          facebookService.onLogout += OnLogout;
          facebookService.Logout ();
        });
      }
    }

    private void OnLogout()
    {
      facebookService.onLogout -= OnLogout;
      // The loading screen stays up until the delayed step, dispatched with a delay value of 4,
      // shows the world map and finishes loading.
      managedViewEvent.Dispatch ("!Clear");
      delayedExecution.Dispatch(4f, () =>
      {
        managedViewEvent.Dispatch ("!ShowWorldMap");
        loadingScreenService.FinishLoading();
      });
    }
  }
}
