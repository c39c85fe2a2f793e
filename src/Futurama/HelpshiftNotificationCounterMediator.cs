/*
 * Keeps the view's notification badge in step with the Helpshift service's count. On register it
 * subscribes to the count-updated signal and then pushes the service's current count, so the badge
 * is right before any signal fires. On remove it unsubscribes before base cleanup.
 */
namespace Alsanor.Futurama
{
    using Alsanor.Strange.Mediators;

    public class HelpshiftNotificationCounterMediator : Mediator<IHelpshiftNotificationCounterView>
    {
        public HelpshiftNotificationCounterMediator()
        {
        }

        #region Injection

        [Inject] public IHelpshiftService helpshiftService { get; set; }

        [Inject] public HelpshiftNotificationCountUpdatedSignal helpshiftNotificationCountUpdated { get; set; }

        #endregion

        #region Life-cycle

        public override void OnRegister()
        {
            base.OnRegister();

            helpshiftNotificationCountUpdated.AddListener(UpdateRequestCount);

            // Seeds the view with the count the service already holds, because the listener added
            // above only hears dispatches from now on.
            UpdateRequestCount(helpshiftService.notificationCount);
        }

        public override void OnRemove()
        {
            helpshiftNotificationCountUpdated.RemoveListener(UpdateRequestCount);

            base.OnRemove();
        }

        #endregion

        #region View Observers

        #endregion

        #region Event Listeners

        private void UpdateRequestCount(int count)
        {
            view.SetNotificationCount(count);
        }

        #endregion
    }
}
