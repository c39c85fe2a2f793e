/*
 * Ends expired unlimited lives, resetting both the end and last times to 0 and saving immediately.
 */
using strange.extensions.command.impl;
using Alsanor.ThreadSafe;
using Alsanor.ThreadSafe.Attributes;

namespace Alsanor.Futurama
{
	public class UpdateUnlimitedLives : Command
	{
		[Inject]
		public IUser user { get; set; }
		[Inject]
		public SaveUserSignal saveUser { get; set; }

		public override void Execute()
		{
			// An end of 0 means no unlimited lives are active, so nothing happens. An end equal to
			// the current time has not yet expired.
			if(user.unlimitedLivesEnd > 0 && Time.EpochTime() > user.unlimitedLivesEnd)
			{
				user.unlimitedLivesEnd = 0;
				user.unlimitedLivesLast = 0;
				saveUser.Dispatch(true);
			}
		}
	}
}
