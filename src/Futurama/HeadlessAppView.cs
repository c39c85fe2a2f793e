/*
 * Root view for the headless app. It creates a HeadlessAppContext on Awake. OnAppStarted and
 * AddGame do nothing, editorViews is null, and each backgroundView read returns a new mock view.
 */
using Alsanor.Strange.Mediators;
using Alsanor.Strange.Mediators.Mocks;


namespace  Alsanor.Futurama
{
    public class HeadlessAppView : HeadlessContextView, IAppView
    {
        public HeadlessAppView() {}
        public void OnAppStarted() {}

        public IMediatableView[] editorViews
        {
            get { return null; }
        }

        public IMediatableView backgroundView
        {
            // A new instance is built on every read, so two reads never return the same view.
            get { return new HeadlessMediatableView(); }
        }

        protected override IHeadlessFuturamaContext CreateContext()
        {
            return new HeadlessAppContext(this);
        }

        public void AddGame(string resourceName) {}
    }
}
