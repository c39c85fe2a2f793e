/*
 * Grants the Facebook login reward once per user: currency from the settings and, if not already
 * owned, the HotRod ship skin. It then saves the user, hides the Facebook popup and dispatches the
 * "!ShowReward" view event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.command.impl;
using Alsanor.Futurama;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class HandleFacebookLogin : Command
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public HideFacebookPopupSignal hideFacebookPopup { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }

		public override void Execute()
		{
			if (!user.recievedFacebookLoginReward)
			{
				// The flag is set before anything else, so a later run finds it set and does
				// nothing.
				user.recievedFacebookLoginReward = true;
				user.currency += settings.facebookLogin.currencyReward;

				if (!user.shipData.unlockedShipSkins.Contains(ShipId.HotRod))
				{
					user.shipData.unlockedShipSkins.Add(ShipId.HotRod);
					// The tracked count includes the new skin; with two skins owned beforehand,
					// ei1 is 3.
					TrackObtainingShip(ShipId.HotRod, user.shipData.unlockedShipSkins.Count);
				}

				bool saveOnlyIfLoggedIn = true;
				saveUser.Dispatch(saveOnlyIfLoggedIn);

				hideFacebookPopup.Dispatch();

				managedViewEvent.Dispatch("!ShowReward");
			}
		}

		private void TrackObtainingShip(ShipId shipId, int shipsUnlockedCount)
		{
			var trackData = new Dictionary<string, object>
			{
				{"st1", "Obtain"},
				{"st2", "FacebookLogin"},
				{"st3", shipId.ToString()},
				{"ei1", shipsUnlockedCount}
			};
			trackingService.TrackEvent("Ship", trackData);
		}
	}
}
