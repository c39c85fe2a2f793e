using strange.extensions.command.impl;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Pairs each view interface of the game scene with the mediator type that serves it. The
	/// mapping is the game context's own (BindGameCommands binds it), so game mediators are
	/// injected with the round's models.
	/// </summary>
	public class BindGameMediators : Command
	{
		[Inject]
		public IMediatorMapping mediatorMap { get; set; }

		public override void Execute()
		{
			mediatorMap.Register<IBoardView, BoardMediator>();
			mediatorMap.Register<IBoostsView, BoostsMediator>();
			mediatorMap.Register<IBoostBubbleView, BoostBubbleMediator>();
			mediatorMap.Register<ITutorialUIView, TutorialUIMediator>();
			mediatorMap.Register<ITutorialView, TutorialMediator>();
			mediatorMap.Register<ICompanionView, CompanionMediator>();
			mediatorMap.Register<IDebugConnectorView, DebugConnectorMediator>();
		}
	}
}
