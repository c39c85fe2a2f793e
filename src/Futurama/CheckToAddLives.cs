/*
 * Grants lives that have regenerated since nextLifeAt, stopping at the maximum, and saves
 * immediately only if anything changed.
 */
using Zenject;
using strange.extensions.command.impl;
using Alsanor.ThreadSafe.Attributes;

namespace Alsanor.Futurama
{
	public class CheckToAddLives : Command
	{
		[Inject]
		public IUser user { get; set; }



		[Inject]
		public ILives lives { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		public override void Execute()
		{
			int timeNow = global::Alsanor.ThreadSafe.Time.EpochTime();
			bool hasUserChangedState = false;

			// For example, with a maximum of 5, 3 lives, a refill time of 600, nextLifeAt of 1000
			// and a current time of 2300, the loop grants a life at 1000 and another at 1600. It
			// stops at 5 lives, leaving nextLifeAt at 2200.
			while(user.lives < lives.maxLives && user.nextLifeAt <= timeNow)
			{
				user.lives += 1;
				user.nextLifeAt += lives.livesRefillTimeSeconds;

				hasUserChangedState = true;
			}

			if(hasUserChangedState)
			{
				saveUser.Dispatch(true);
			}
		}
	}
}
