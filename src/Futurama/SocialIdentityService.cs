using System;
using UnityEngine;
using Alsanor.Services;
using Alsanor.Services.Identity;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Ties the player's SBS state to the identity its provider signs in with. A validation that
	/// verifies the identity logs the player in; one that finds another identity than the state's
	/// raises the conflict, which the player's choice resolves. Without a provider the player stays
	/// logged out.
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

		/// <summary>
		/// The platform sign-in that answers with the player's passport.
		/// </summary>
		public IIdentityProvider identityProvider { private get; set; }

		private readonly IdentityRecords _identities = new IdentityRecords();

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
			if (identityProvider == null)
			{
				OnValidated(IdentityResult.NoPrimaryIdentity);
				return;
			}
			_identities.Validate(SBS.Authentication.GetUserContext().user_id, identityProvider, OnValidated, OnConflict);
		}

		private void OnValidated(IdentityResult result)
		{
			Log.InfoFormat("SOCIAL ID : VALIDATING IDENTITIES -> {0}", result);
			SetLoginState(result == IdentityResult.NoPrimaryIdentity || result == IdentityResult.IdentityUnverified
				? LoginState.LoggedOut : LoginState.LoggedIn);
		}

		/// <summary>
		/// The conflict goes to ResolveIdentityConflict; the chosen passport is linked to the state.
		/// </summary>
		private void OnConflict(IdentityConflictWithContinuation conflict)
		{
			Log.InfoFormat("SOCIAL ID : IDENTITY CONFLICT {0}", conflict.ConflictType);
			resolveIdentityConflict.Dispatch(new IdentityConflict(conflict, result => {
				if (result != IdentityResult.IdentityVerified)
				{
					_identities.Link(SBS.Authentication.GetUserContext().user_id, conflict.NewPassport);
				}
				OnValidated(result);
				if (conflictResolutionComplete != null)
				{
					conflictResolutionComplete(result);
				}
			}));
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
