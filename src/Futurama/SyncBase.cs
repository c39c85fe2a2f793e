/*
 * Base for commands that sync one kind of data with the network within a timeout. Execute reads
 * local data first. A timeout of zero or less triggers the sync at once; otherwise the command
 * listens to slow updates while retained. Subclasses handle each authenticated tick and end
 * through Finish.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using FyberPlugin;
using Alsanor.Coroutines;
using Alsanor.Futurama;
using Alsanor.Lambda;
using Alsanor.ThreadSafe;
using Sbs.Core;
using Sbs.Core.User;
using Sbs.Core.State;
using Sbs.Core.Error;
using Alsanor.Utils;
using LitJson;

namespace Alsanor.Futurama
{
	public abstract class SyncBase : Command
	{
		[Inject]
		public float timeout { get; set; }

		[Inject]
		public Action callback { get; set; }

		[Inject]
		public ISbsCoreService coreService { get; set; }

		[Inject]
		public IConfigService configService { get; set; }

		[Inject]
		public SlowUpdateSignal slowUpdate { get; set; }

		[Inject]
		public UpdateAppUISignal updateAppUI { get; set; }

		protected virtual string _syncType { get { return "DATA"; } }

		protected float _secondsPassed = 0f;
		protected bool _syncTriggered = false;

		public override void Execute()
		{
			Log.InfoFormat("APP : SYNCING {0} WITH NETWORK ...", _syncType);
			_secondsPassed = 0f;
			_syncTriggered = false;

			ReadData();

			if (timeout > 0f)
			{
				slowUpdate.AddListener(OnUpdate);
				Retain();
			}
			else
			{
				TriggerSync();
			}
		}

		/// <summary>
		/// Time is summed from slow-update deltas and must strictly exceed timeout, so with a
		/// timeout of 10 and 1-second ticks the eleventh tick gives up.
		/// </summary>
		protected void OnUpdate(float deltaTime)
		{
			_secondsPassed += deltaTime;

			if (_secondsPassed > timeout)
			{
				Log.InfoFormat("APP : SYNCING {0} TIME OUT {1}", _syncType, _secondsPassed);
				Finish(false);
			}
			else if (coreService.state == AuthState.Authenticated)
			{
				UpdateOnAuthenticated();
			}
		}

		/// <summary>
		/// Removes the listener before invoking the callback so no further ticks reach the
		/// subclass, then releases the retained command.
		/// </summary>
		protected void Finish(bool updated)
		{
			Log.InfoFormat("APP : SYNCING {0} WITH NETWORK DONE", _syncType);

			slowUpdate.RemoveListener(OnUpdate);

			if(updated)
			{
				updateAppUI.Dispatch();
			}

			callback();

			Release();
		}

		protected abstract void ReadData();
		protected abstract void TriggerSync();
		protected abstract void UpdateOnAuthenticated();
	}
}
