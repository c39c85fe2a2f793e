/*
 * Declares social login handling. It exposes the login state, takes signals and callbacks for
 * identity conflicts and status changes, fetches conflict data for a user id, and signs out.
 */
using System;
using Alsanor.Services.Identity;

namespace Alsanor.Futurama
{
	public interface ISocialIdentityService
	{
		Boolean active { get; set; }
		SocialIdentityService.LoginState loginState { get; }
		ResolveIdentityConflictSignal resolveIdentityConflict { set; }
		SocialIDLoginStatusChangedSignal socialIDLoginStatusChanged { set; }

		Action<IdConflictData> idConflictDataAvailable { set; }
		Action<Alsanor.Services.Identity.IdentityResult> conflictResolutionComplete { set; }

		/// <summary>
		/// Returns nothing, so the result has to arrive through the idConflictDataAvailable
		/// callback.
		/// </summary>
		void FetchIdConflictData( string sbsUserId );
		void ForceValidateIdentities();
		void SignOut();
    }
}
