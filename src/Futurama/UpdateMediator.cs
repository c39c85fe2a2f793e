/*
 * Mediator for the update screen. On wiring, it subscribes to the view's update action, finishes
 * the loading screen and fills the three localized texts. The update action dispatches
 * RedirectToUpdateSiteSignal.
 */
namespace Alsanor.Futurama
{
    public class UpdateMediator : ManagedMediator<IUpdateView>
    {
        [Inject]
        public RedirectToUpdateSiteSignal redirectToUpdateSite { get; set;}

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        protected override void WireUp()
        {
            view.onUpdate += Update;
            // The loading screen is finished only once the view is wired.
            loadingScreenService.FinishLoading();
            RefreshView();
        }

        protected override void TearDown()
        {
            view.onUpdate -= Update;
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_update_title");
            view.updateText = localizationService.GetText("ui_update_update");
            view.captionText = localizationService.GetText("ui_update_caption");
        }

        void Update()
        {
            redirectToUpdateSite.Dispatch();
        }
    }
}
