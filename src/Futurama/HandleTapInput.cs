using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// A tap on a board cell. While the companion is activated it picks the companion's target;
	/// while an in-round boost is chosen it goes to that boost's input. Any other tap does nothing.
	/// </summary>
	public class HandleTapInput : Command
	{
		[Inject]
		public int index { get; set;}

		[Inject]
		public ICompanion companion { get; set;}

		[Inject]
		public IBoost boost { get; set;}

		[Inject]
		public IItemHelper itemHelper { get; set;}

		[Inject]
		public ActivateCompanionSignal activateCompanion { get; set;}

		public override void Execute()
		{
			// The tutorial can block cells.
			if(itemHelper.StackContainsComponent(CId.InputBlocking, index))
			{
				return;
			}

			if(companion.state == CompanionState.Activated)
			{
				activateCompanion.Dispatch(index);
				return;
			}

			if(boost.type != BoostType.None)
			{
				boost.HandleInput(index);
			}
		}
	}
}
