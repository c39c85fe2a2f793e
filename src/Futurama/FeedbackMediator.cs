/*
 * Connects the feedback screen to the game flow. On wire-up it subscribes to the view's continue
 * and quit events and fills in localized texts. Both buttons leave the screen by advancing to the
 * next level with the noFade flag set. Continue also unlocks an achievement and opens the
 * Helpshift feedback form once that advance has been dispatched.
 */
using Alsanor.Futurama;
using Strange.Extensions.Mediation.Impl;
using Strange.Extensions.Injector;

namespace Alsanor.Futurama
{
	public class FeedbackMediator : ManagedMediator<IFeedbackView>
	{
		[Inject]
		public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }

        [Inject]
		public IHelpshiftService helpShiftService { get; set; }

		[Inject]
		public IAchievementsService achievementsService { get; set; }

        /// <summary>
        /// Handlers are attached before RefreshView, so the view is both live and labelled once
        /// wiring finishes; TearDown removes exactly these two handlers.
        /// </summary>
        protected override void WireUp()
		{
            view.onContinue += OnContinue;
            view.onQuit += OnQuit;
            RefreshView ();
		}

		protected override void TearDown()
		{
            view.onContinue -= OnContinue;
            view.onQuit		-= OnQuit;
		}

		public override void RefreshView ()
		{
            view.titleText = localizationService.GetText ("ui_feedback_title");
            view.captionText = localizationService.GetText ("ui_feedback_caption");
            view.continueText = localizationService.GetText ("ui_feedback_button");
		}

		/// <summary>
		/// The level advance is dispatched first, so the achievement unlock and the feedback form
		/// both follow the call that leaves this screen.
		/// </summary>
		private void OnContinue()
		{
            this.Quit();
            achievementsService.Unlock("YOUR_FEEDBACK_ACHIEVEMENT_ID");
            helpShiftService.ShowFeedback();
        }

		private void OnQuit ()
		{
            this.Quit();
        }

        /// <summary>
        /// Passes this screen's id with the flag named noFade set to true; every exit from this
        /// screen goes through here.
        /// </summary>
        private void Quit()
        {
            bool noFade = true;
            advanceToNextLevel.Dispatch (_screenId, noFade);
        }
	}
}
