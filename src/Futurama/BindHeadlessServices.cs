using Alsanor.Futurama.Model;
using Alsanor.Futurama.Service;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Futurama.Service.Headless;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Binds the placeholder services as cross-context singletons, so every context resolves the
    /// same instances, and the service components of the start's "Services" object that the
    /// headless mode's jobs need, as BindServices binds them in the app's own start.
    /// </summary>
    public class BindHeadlessServices : BindServices
    {
        public BindHeadlessServices() {}

        public override void Execute()
        {
            Bind<IConfigService, HeadlessConfigService>();
            Bind<ITickService, HeadlessTickService>();
            Bind<ITrackingService, HeadlessTrackingService>();
            Bind<IUserDataService, HeadlessUserDataService>();
            Bind<ILocalizationService, HeadlessLocalizationService>();
            Bind<IFacebookService, HeadlessFacebookService>();
            Bind<ITimeService, HeadlessTimeService>();
            Bind<ILoadingScreenService, HeadlessLoadingScreenService>();
            Bind<IToolTipService, HeadlessToolTipService>();
            Bind<IAssetService, HeadlessAssetService>();
            Bind<ICDNContentService, HeadlessCDNContentService>();
            Bind<INotificationService, HeadlessNotificationService>();
            injectionBinder.Bind<IAudioService>().To<HeadlessAudioService>().ToSingleton().CrossContext();
            injectionBinder.GetInstance<ILoadingScreenService>().onLoadingScreenActivated = injectionBinder.GetInstance<LoadingScreenActivatedSignal>();

            // The platform's sign-in answers locally, with the device's player.
            DummyIdentityProvider identityProvider = new DummyIdentityProvider();
            identityProvider.SetPassport("local-player", "Player");
            BindCommonServices(GameObject.FindGameObjectWithTag("Services")).identityProvider = identityProvider;

            // Must follow the bindings, since GetInstance resolves ITickService through them and
            // creates the singleton here.
            var tickService = injectionBinder.GetInstance<ITickService>();
            tickService.frameUpdateSignal = injectionBinder.GetInstance<FrameUpdateSignal>();
        }

        private void Bind<TInterface, TService>()
        {
            injectionBinder.Bind<TInterface>().To<TService>().ToSingleton().CrossContext();
        }
    }
}
