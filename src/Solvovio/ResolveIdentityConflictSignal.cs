namespace Alsanor.Solvovio
{
	using Alsanor.Services.Identity;
	using strange.extensions.signal.impl;

	/// <summary>
	/// Signal that is used to resolve an identity conflict.
	/// </summary>
	public class ResolveIdentityConflictSignal : Signal<IdentityConflict>
	{
	}
}
