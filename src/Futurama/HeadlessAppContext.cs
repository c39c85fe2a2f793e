/*
 * Context for the headless app. Its async init chain binds the app's signals, models, commands and
 * mediators, then the headless services, and ends with StartHeadlessApp. The sync init binds its
 * signal with no commands. The explicit interface property exposes the base's protected command
 * binder to IHeadlessFuturamaContext callers.
 */
using Alsanor.Strange.Mediators;
using strange.extensions.context.api;
using strange.extensions.command.impl;

namespace  Alsanor.Futurama
{
    public class HeadlessAppContext : FuturamaContext, IHeadlessFuturamaContext
    {
        public HeadlessAppContext(IContextView view) : base(view) {}


        strange.extensions.command.api.ICommandBinder IHeadlessFuturamaContext.commandBinder
        {
            get { return base.commandBinder; }
        }

        protected override void BindAsyncInitCommands()
        {
            // Order matters: BindHeadlessServices runs after the app bindings, and
            // StartHeadlessApp runs last, so its injections resolve against everything bound
            // before it.
            BindAsyncInitContextSignal()
                .To<BindCrossContextSignalsFromApp>()
                .To<BindAppSignals>()
                .To<BindAppModels>()
                .To<BindAppCommands>()
                .To<BindAppMediators>()
                .To<BindHeadlessServices>()
                .To<StartHeadlessApp>();
        }

        protected override void BindSyncInitCommands()
        {
            BindSyncInitContextSignal();
        }
    }
}
