/*
 * Parameterless signal named for handling a Facebook login.
 */
namespace Alsanor.Solvovio
{
	using strange.extensions.signal.impl;

	public class HandleFacebookLoginSignal : Signal
	{
	}
}
