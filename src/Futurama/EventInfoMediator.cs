/*
 * Mediates the event info screen. RefreshView fills the title, description, captions and countdown
 * labels for the current event, shows that event's panel and enables the timer. On each slow
 * update it works out the time left from the event end and the current UTC time. Once that time
 * goes negative, it stops updating, asks for the events to be updated and closes the screen.
 * Closing dispatches "<screenId>!Close" through the input gate.
 */
using System;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class EventInfoMediator : ManagedMediator<IEventInfoView>
	{
		/// <summary>
		/// Keys are built as prefix + helper base + suffix; with a base of "foo", the title key is
		/// "ui_event_info_foo_title".
		/// </summary>
		private const string LOCA_KEY_PREFIX = "ui_event_info_";
		private const string LOCA_KEY_SUFFIX_TITLE = "_title";
		private const string LOCA_KEY_SUFFIX_DESCRIPTION = "_description";

		[Inject]
		public IEvents events { get; set; }

		[Inject]
		public SlowUpdateSignal slowUpdate { get; set; }

		[Inject]
		public UpdateEventsSignal udpateEvents { get; set; }

		/// <summary>
		/// Set to true by every RefreshView, even when there is no current event; cleared when the
		/// event has ended, so the end is handled only once.
		/// </summary>
		private bool _shouldUpdateTimer;

		protected override void WireUp()
		{
			view.onClose += OnClose;
			slowUpdate.AddListener(OnSlowUpdate);
		}

		protected override void TearDown()
		{
			view.onClose -= OnClose;
			slowUpdate.RemoveListener(OnSlowUpdate);
		}

		public override void RefreshView()
		{
			if (events.currentEvent != null)
			{
				EventTypeId eventType = events.currentEvent.eventType;
				view.titleText = GetTitle(eventType);
				view.buttonText = localizationService.GetText("ui_event_info_close_button");
				view.countdownCaptionText = localizationService.GetText("ui_event_info_countdown_label");
				view.descriptionText = GetDescription(eventType);

				view.daysLabelText = localizationService.GetText("ui_countdown_label_days");
				view.hoursLabelText = localizationService.GetText("ui_countdown_label_hours");
				view.minutesLabelText = localizationService.GetText("ui_countdown_label_minutes");
				view.secondsLabelText = localizationService.GetText("ui_countdown_label_seconds");
				view.movesLabelText = localizationService.GetText("ui_gamehud_moves");
				view.Setup(eventType);
			}

			_shouldUpdateTimer = true;
		}

		private void UpdateTimer(TimeSpan timeSpan)
		{
			view.daysValueText = timeSpan.Days.ToString("d2");
			view.hoursValueText = timeSpan.Hours.ToString("d2");
			view.minutesValueText = timeSpan.Minutes.ToString("d2");
			view.secondsValueText = timeSpan.Seconds.ToString("d2");
		}

		private void OnSlowUpdate(float deltaTime)
		{
			if (events.currentEvent != null && _shouldUpdateTimer)
			{
				TimeSpan timeSpan = events.currentEvent.end - Time.UtcNow();
				// Only a strictly negative span ends the event; at exactly zero the labels show
				// all zeros.
				if (timeSpan.TotalSeconds < 0)
				{
					_shouldUpdateTimer = false;
					udpateEvents.Dispatch();
					OnClose();
				}
				else
				{
					UpdateTimer(timeSpan);
				}
			}
		}

		private string GetTitle(EventTypeId eventType)
		{
			string locaKey = $"{LOCA_KEY_PREFIX}{EventTypeIdHelper.GetLocaKeyBase(eventType)}{LOCA_KEY_SUFFIX_TITLE}";
			return localizationService.GetText(locaKey);
		}

		private string GetDescription(EventTypeId eventType)
		{
			string locaKey = $"{LOCA_KEY_PREFIX}{EventTypeIdHelper.GetLocaKeyBase(eventType)}{LOCA_KEY_SUFFIX_DESCRIPTION}";
			return localizationService.GetText(locaKey);
		}

		private void OnClose()
		{
			IfAcceptingInput(() => {
				managedViewEvent.Dispatch($"{_screenId}!Close");
			});
		}

		protected override void OnBackButtonPressed()
		{
			// Passing OnClose through the gate means the close also goes through its own inner
			// IfAcceptingInput check.
			IfAcceptingInput(OnClose);
		}
	}
}
