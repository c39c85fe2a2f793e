using System;
using UnityEngine;
using Alsanor.Services.Identity;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Ties the player's SBS state to a platform identity. This build has no platform sign-in, so a
	/// validation finds no primary identity, the player stays logged out and no identity conflict
	/// can arise.
	/// </summary>
	public class SocialIdentityService : MonoBehaviour, ISocialIdentityService
	{
		public enum LoginState
		{
			LoggedOut,
			LoggedIn
		}

		/// <summary>
		/// Raised after every validation and sign-out, whether the state changed or not.
		/// </summary>
		public event Action<LoginState> loginStatusChanged = delegate {};

		public Boolean active { get; set; }

		public LoginState loginState { get; private set; }

		public ResolveIdentityConflictSignal resolveIdentityConflict { private get; set; }

		public SocialIDLoginStatusChangedSignal socialIDLoginStatusChanged { private get; set; }

		public Action<IdConflictData> idConflictDataAvailable { private get; set; }

		public Action<IdentityResult> conflictResolutionComplete { private get; set; }

		private void Awake()
		{
			loginState = LoginState.LoggedOut;
		}

		/// <summary>
		/// The other state's progress lives on the server, which is not reached, so no data comes
		/// back and idConflictDataAvailable is not called.
		/// </summary>
		public void FetchIdConflictData(string sbsUserId)
		{
			Log.InfoFormat("SOCIAL ID : NO CONFLICT DATA FOR {0}", sbsUserId);
		}

		public void ForceValidateIdentities()
		{
			Log.InfoFormat("SOCIAL ID : VALIDATING IDENTITIES -> {0}", IdentityResult.NoPrimaryIdentity);
			SetLoginState(LoginState.LoggedOut);
		}

		public void SignOut()
		{
			Log.Info("SOCIAL ID : SIGNED OUT");
			SetLoginState(LoginState.LoggedOut);
		}

		private void SetLoginState(LoginState state)
		{
			loginState = state;
			loginStatusChanged(state);
			if (socialIDLoginStatusChanged != null)
			{
				socialIDLoginStatusChanged.Dispatch(state);
			}
		}
	}
}
