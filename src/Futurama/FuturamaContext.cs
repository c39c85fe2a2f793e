/*
 * Strange IoC cross-context base that binds its own command binder and runs start-up in two
 * phases, each driven by a signal. The framework's start-up sequence calls addCoreComponents,
 * instantiateCoreComponents and mapBindings. mapBindings asks the subclass to bind its commands,
 * through BindAsyncInitContextSignal and BindSyncInitContextSignal, after commandBinder has been
 * cached. Launch dispatches the async init signal. StartSync must be called separately to dispatch
 * the sync one.
 */
using Alsanor.Utils;
using strange.framework.api;
using strange.extensions.injector.api;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama {
	public abstract class FuturamaContext : CrossContext, IFuturamaContext {
		private int _id;
		public ICommandBinder commandBinder { get; private set; }

		protected abstract void BindAsyncInitCommands();
		protected abstract void BindSyncInitCommands();

		public FuturamaContext(IContextView view) : base(view) {
			// A random number from SeededRandom, read only by ToString to tell instances apart in
			// logs.
			_id = SeededRandom.NextInt(100000);
		}

		public void StartSync() {
			SyncInitContextSignal startSignal = injectionBinder.GetInstance<SyncInitContextSignal>();
			startSignal.Dispatch();
		}

		protected override void addCoreComponents() {
			base.addCoreComponents();
			injectionBinder.Bind<FuturamaContext>().ToValue(this);
			injectionBinder.Bind<IContextView>().ToValue(contextView);
			// The same injectionBinder instance is served for both IInstanceProvider and
			// IInjectionBinder.
			injectionBinder.Bind<IInstanceProvider>().Bind<IInjectionBinder>().To(injectionBinder);
			// SignalCommandBinder lets signals such as the two init signals below trigger bound
			// commands. Because it is a singleton, commandBinder caches the single instance.
			injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
		}

		protected override void instantiateCoreComponents() {
			base.instantiateCoreComponents();
			commandBinder = injectionBinder.GetInstance<ICommandBinder>();
		}

		public override void Launch() {
			AsyncInitContextSignal startSignal = injectionBinder.GetInstance<AsyncInitContextSignal>();
			startSignal.Dispatch();
		}

		protected override void mapBindings() {
			base.mapBindings();
			BindAsyncInitCommands();
			BindSyncInitCommands();
		}

		public ICommandBinding BindAsyncInitContextSignal() {
			return commandBinder.Bind<AsyncInitContextSignal>();
		}

		public ICommandBinding BindSyncInitContextSignal() {
			return commandBinder.Bind<SyncInitContextSignal>();
		}

		public override string ToString() {
			return string.Format("[Hex4Context: {0}]", _id);
		}

		~FuturamaContext() {
			Log.Info("FUTURAMA CONTEXT DESTRUCTOR");
		}
	}

	public class AsyncInitContextSignal : Signal {
	}

	public class SyncInitContextSignal : Signal {
	}
}
