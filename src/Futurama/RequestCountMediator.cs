namespace Alsanor.Futurama
{
    using Alsanor.Strange.Mediators;

    /// <summary>
    /// The inbox badge: the number of Facebook requests and open server commands waiting, the same
    /// entries the inbox lists. It follows every change of either.
    /// </summary>
    public class RequestCountMediator : Mediator<IRequestCountView>
    {
        [Inject]
        public IFacebookService facebookService { get; set; }

        [Inject]
        public ICommandBucketService commandBucketService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            facebookService.requestService.onRequestsUpdate += RefreshView;
            facebookService.onLogin += RefreshView;
            facebookService.onLogout += RefreshView;
            commandBucketService.onCommandsUpdate += RefreshView;

            RefreshView();
        }

        public override void OnRemove()
        {
            facebookService.requestService.onRequestsUpdate -= RefreshView;
            facebookService.onLogin -= RefreshView;
            facebookService.onLogout -= RefreshView;
            commandBucketService.onCommandsUpdate -= RefreshView;

            base.OnRemove();
        }

        private void RefreshView()
        {
            view.SetRequestCount(facebookService.requestService.availableRequestCount + commandBucketService.uncompletedCommandsCount);
        }
    }
}
