/*
 * Applies a one-time reward named by the URL the app was opened with. The last part of the URL is
 * looked up in the deep link settings. A known code the user has not used yet is recorded on the
 * user, turned into unlimited lives or currency, and saved. The grant is then confirmed with a
 * localized message shown through the Android activity.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	public class HandleDeepLink : Command
	{
		const string SINGULAR_SUFFIX = "_singular";

		const string PLURAL2TO4_SUFFIX = "_plural2to4";

		const string PLURAL5ORMORE_SUFFIX = "_plural5ormore";

		[Inject]
		public BeginUnlimitedLivesSignal beginUnlimitedLives { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		public override void Execute()
		{
			// The code is the link's last part: "app://ABC" gives "ABC". Each code is applied
			// once, so a link that is still there on the return from background grants nothing.
			string deepLink = GetDeepLink();
			Settings.DeepLinks.Entry entry = settings.deepLinks.GetEntry(deepLink.Substring(deepLink.LastIndexOf('/') + 1));
			if (entry == null || user.activatedDeepLinks.Contains(entry.code))
			{
				return;
			}

			// The code is recorded before the reward and before the save, so the saved user
			// already lists it.
			user.activatedDeepLinks.Add(entry.code);
			if (entry.action == Settings.DeepLinks.Action.UnlimitedLives)
			{
				// Minutes, as in the other configs' unlimited lives rewards.
				beginUnlimitedLives.Dispatch(entry.quantity * 60);
			}
			else if (entry.action == Settings.DeepLinks.Action.Currency)
			{
				user.currency += entry.quantity;
			}
			saveUser.Dispatch(true);
			ShowConfirmationMessage(entry);
		}

		private static string GetDeepLink()
		{
			string text = Application.absoluteURL;
			return text;
		}

		void ShowConfirmationMessage(Settings.DeepLinks.Entry deepLinkData)
		{
			// Quantity 1 picks _singular, 5 or more picks _plural5ormore, and any other value
			// picks _plural2to4. For example, a Currency entry with quantity 3 looks up
			// ui_deeplink_message_currency_plural2to4, with 3 as the format argument.
			string suffix = deepLinkData.quantity == 1 ? SINGULAR_SUFFIX : (deepLinkData.quantity >= 5 ? PLURAL5ORMORE_SUFFIX : PLURAL2TO4_SUFFIX);
			string message = localizationService.GetText("ui_deeplink_message_" +
				deepLinkData.action.ToString().ToLowerInvariant() + suffix, deepLinkData.quantity);
			ShowDialog(message);
		}

		void ShowDialog(string message)
		{
			string okText = localizationService.GetText("ui_deeplink_ok");

			// Reaches the current Unity activity through the Android Java bridge and calls that
			// activity's showToast method with the message.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			Log.Info("HANDLE DEEP LINK ShowConfirmationMessage 01: jc:" + jc + " jc==null:" + (jc == null));
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			Log.Info("HANDLE DEEP LINK ShowConfirmationMessage 02");
			jo.Call("showToast", message);
			Log.Info("HANDLE DEEP LINK ShowConfirmationMessage 03");
		}
	}
}
