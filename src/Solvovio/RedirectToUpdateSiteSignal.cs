/*
 * Parameterless signal named for redirecting to an update site.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	public class RedirectToUpdateSiteSignal : Signal
	{

	}
}
