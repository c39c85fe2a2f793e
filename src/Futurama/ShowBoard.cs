using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Shows the board through the game container, the game context's view.
	/// </summary>
	public class ShowBoard : Command
	{
		[Inject]
		public IContextView contextView { get; set; }

		public override void Execute()
		{
			((IGameContainerView)contextView).Show();
		}
	}
}
