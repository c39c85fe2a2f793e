/*
 * Handles the popup that asks whether to keep showing story comics. OnShow fills the texts and
 * makes the view wait half a second before its buttons respond. Either choice goes through Submit,
 * which stores the flag, tracks it, marks the popup as seen, saves at once and closes; turning
 * stories off also dispatches quitComicSignal.
 */
using UnityEngine;
using Alsanor.Futurama.Purchase;
using Alsanor.Foundation;

namespace Alsanor.Futurama
{
	public class DisableStoryMediator : ManagedMediator<IDisableStoryView>
	{
		const float DISSABLED_BUTTONS_DURATION = 0.5f;

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public QuitComicSignal quitComicSignal { get; set; }
		
		[Inject]
		public ITrackingService trackingService { get; set; }
		
		private float _showTime;

		protected override void WireUp()
		{
			view.onEnableStory += OnEnableStory;
			view.onDisableStory += OnDisableStory;
		}

		protected override void TearDown()
		{
			view.onEnableStory -= OnEnableStory;
			view.onDisableStory -= OnDisableStory;
		}

		protected override void OnShow()
		{
			_showTime = Time.time;
			view.titleText = localizationService.GetText("ui_readerdetection_title");
			view.captionText = localizationService.GetText("ui_readerdetection_description");
			view.enableStoryButtonText = localizationService.GetText("ui_readerdetection_buttonnohide");
			view.disableStoryButtonText = localizationService.GetText("ui_readerdetection_buttonhide");

			// The view starts with its buttons disabled; they become clickable 0.5 s after
			// showing.
			view.EnableButtonsAfter(DISSABLED_BUTTONS_DURATION);
			
			base.OnShow();
		}

		void OnEnableStory()
		{
			Submit(true);
		}

		/// <summary>
		/// Quitting is dispatched after Submit, so the choice is already saved and the close
		/// already requested.
		/// </summary>
		void OnDisableStory()
		{
			Submit(false);
			quitComicSignal.Dispatch();
		}

		void Submit(bool hasStoryEnabled)
		{
			user.hasStoryEnabled = hasStoryEnabled;

			trackingService.TrackEvent("Reader", new System.Collections.Generic.Dictionary<string, object> {
				{"st1", "Popup"},
				{"st2", hasStoryEnabled ? "watch_more" : "stop_comics"}
			});

			// The progress marker records that this popup has been answered.
			user.progressMarkers.Add("DisStoryPop");
			var saveImmediately = true;
			saveUser.Dispatch(saveImmediately);
			managedViewEvent.Dispatch("!Close");
		}
	}
}
