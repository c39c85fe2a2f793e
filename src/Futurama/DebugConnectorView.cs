/*
 * View side of the debug connector. It holds the signals and data its mediator assigns and raises
 * two dashboard events. OnUpdateDashboard raises the update event, and destroying the view raises
 * the reset event before base teardown.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
	public class DebugConnectorView : MediatableView, IDebugConnectorView
	{
		public HandleWinSignal winSignal { get; set; }
		public HandleLossSignal lossSignal { get; set; }
		public strange.extensions.signal.impl.Signal chargeSignal { get; set; }
		public ILastRoundStatistics lastRoundStatistics { get; set; }
		public IUser user { get; set; }

		public event Action updateDashboard
		{
			add { _updateDashboard += value; }
			remove { _updateDashboard -= value; }
		}

		public event Action resetDashboard
		{
			add { _resetDashboard += value; }
			remove { _resetDashboard -= value; }
		}

		public void OnUpdateDashboard()
		{
			_updateDashboard();
		}

		protected override void OnDestroy()
		{
			_resetDashboard();
		    base.OnDestroy();
		}

		/// <summary>
		/// Both backing events start with an empty delegate, so raising them without subscribers
		/// does not throw.
		/// </summary>
		private event Action _updateDashboard = delegate { } , _resetDashboard = delegate { };
	}
}
