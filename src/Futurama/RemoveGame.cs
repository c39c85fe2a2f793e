using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Takes the game out of the app: the game commands bound to the shared signals are unbound,
	/// so a removed game no longer reacts to them, the game flags are reset for the next round and
	/// the game view is removed.
	/// </summary>
	public class RemoveGame : Command
	{
		[Inject]
		public ICrossContextSignalCache crossContextSignalCache { get; set; }

		[Inject]
		public IGame game { get; set; }

		[Inject]
		public IContextView contextView { get; set; }

		public override void Execute()
		{
			foreach (BaseSignal signal in crossContextSignalCache.signals)
			{
				commandBinder.Unbind(signal);
			}
			crossContextSignalCache.signals.Clear();

			game.Reset();
			contextView.Remove();
		}
	}
}
