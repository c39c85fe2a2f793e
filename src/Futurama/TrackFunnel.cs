/*
 * Logs and sends a funnel step, given by an injected numeric id and name, together with the user's
 * app-tracking data.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class TrackFunnel : TrackBase
	{
		[Inject]
		public int id { get; set; }

		[Inject]
		public string name { get; set; }

		public override void Execute()
		{
			Log.Info("FUNNEL : " + id + " / " + name);
			TrackingCall trackingCall = new TrackingCall()
			{
				id = TrackingCallId.Funnel,
				funnelId = id,
				funnelName = name
			};

			FillUserData(trackingCall);

			trackingService.Track(trackingCall);
		}
	}
}
