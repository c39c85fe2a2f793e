using Alsanor.Futurama.Model;
using Alsanor.Futurama.Service;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Futurama.Service.Headless;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Binds the placeholder services as cross-context singletons, so every context resolves the
    /// same instances.
    /// </summary>
    public class BindHeadlessServices : Command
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
            Bind<IAchievementsService, HeadlessAchievementsService>();
            Bind<IAssetService, HeadlessAssetService>();
            Bind<ICDNContentService, HeadlessCDNContentService>();
            injectionBinder.Bind<IAudioService>().To<HeadlessAudioService>().ToSingleton().CrossContext();

            // The store, as on the scene's "Services" object, through the in-app purchase stand-in.
            PaymentService payment = GameObject.FindGameObjectWithTag("Services").AddComponent<PaymentService>();
            payment.supportedCharacterAsset = new TextAsset(string.Empty);
            payment.paymentServiceStatusChangedSignal = injectionBinder.GetInstance<PaymentServiceStatusChangedSignal>();
            payment.purchaseFinishedSignal = injectionBinder.GetInstance<PurchaseFinishedSignal>();
            injectionBinder.Bind<IPaymentService>().ToValue(payment).CrossContext();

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
