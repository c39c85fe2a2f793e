using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Hides the board through the game container, the game context's view, or shows it again
	/// when the dispatched flag asks for the board to be shown.
	/// </summary>
	public class HideBoard : Command
	{
		[Inject]
		public bool showBoard { get; set; }

		[Inject]
		public IContextView contextView { get; set; }

		public override void Execute()
		{
			IGameContainerView container = (IGameContainerView)contextView;
			if (showBoard)
			{
				container.Show();
			}
			else
			{
				container.Hide();
			}
		}
	}
}
