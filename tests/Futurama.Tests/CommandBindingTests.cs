using System;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using Xunit;

namespace Futurama.Tests
{
    public class CommandBindingTests
    {
        [Fact]
        public void DelayedExecutionRunsItsCallbackOnceTheDelayHasPassed()
        {
            IInjectionBinder injectionBinder = new InjectionBinder();
            injectionBinder.Bind<IInjectionBinder>().ToValue(injectionBinder);
            injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
            injectionBinder.Bind<SlowUpdateSignal>().ToSingleton();
            var commandBinder = injectionBinder.GetInstance<ICommandBinder>();
            commandBinder.Bind<DelayedExecutionSignal>().To<DelayedExecution>();

            int calls = 0;
            injectionBinder.GetInstance<DelayedExecutionSignal>().Dispatch(0.5f, () => calls++, () => false);
            var slowUpdate = injectionBinder.GetInstance<SlowUpdateSignal>();
            slowUpdate.Dispatch(0.3f);
            Assert.Equal(0, calls);
            slowUpdate.Dispatch(0.3f);
            slowUpdate.Dispatch(0.3f);
            Assert.Equal(1, calls);
        }
    }
}
