/*
 * Mediator that connects a debug view to game signals and state. On registration it gives the view
 * the win and loss signals, the last round statistics and the user, plus a new charge signal whose
 * listener fills the companion's charge. Each receiving-input signal tells the view to update its
 * dashboard.
 */
namespace Alsanor.Futurama
{
	using Alsanor.Strange.Mediators;
	using strange.extensions.signal.impl;

	public class DebugConnectorMediator : Mediator<IDebugConnectorView>
	{
		[Inject]
		public HandleWinSignal handleWin { get; set; }

		[Inject]
		public HandleLossSignal handleLoss { get; set; }

		[Inject]
		public EnterReceivingInputSignal enterReceivingInput { get; set; }

		[Inject]
		public ILastRoundStatistics lastRoundStatistics { get; set; }

		[Inject]
		public IUser user { get; set; }

        [Inject]
        public ICompanion companion { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

			view.lossSignal = handleLoss;
			view.winSignal = handleWin;
			// A new signal is made for each registration, so only this mediator's listener is
			// attached to it.
			view.chargeSignal = new Signal();
			view.chargeSignal.AddListener(ChargeCompanion);
			view.lastRoundStatistics = lastRoundStatistics;
			view.user = user;
			enterReceivingInput.AddListener(OnEnterReceivingInput);
		}

		void ChargeCompanion()
		{
            companion.ChargeToFull();
		}

		public override void OnRemove()
		{
			base.OnRemove();
			// Both listeners come off here so neither fires into a removed mediator.
			view.chargeSignal.RemoveListener(ChargeCompanion);
			enterReceivingInput.RemoveListener(OnEnterReceivingInput);
		}

		public void OnEnterReceivingInput()
		{
			view.OnUpdateDashboard();
		}
	}
}
