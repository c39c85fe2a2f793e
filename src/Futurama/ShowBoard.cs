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

		[Inject]
		public AddTouchesSignal addTouches { get; set; }

		public override void Execute()
		{
			((IGameContainerView)contextView).Show();
			// The shown board takes touches on every visible cell.
			addTouches.Dispatch();
		}
	}
}
