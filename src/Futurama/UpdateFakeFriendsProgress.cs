/*
 * Moves the fake friends' world and level progress up to the user's highest world and level,
 * either when forced or after a stay in the background longer than
 * REQUIRED_BACKGROUND_TIME_FOR_UPDATE.
 */
using strange.extensions.command.impl;
using Alsanor.Futurama;
using Alsanor.ThreadSafe;

namespace Alsanor.Futurama
{
	public class UpdateFakeFriendsProgress : Command
	{
		/// <summary>
		/// This is 3600 seconds, and the check is strictly greater, so exactly one hour in the
		/// background does not trigger an update.
		/// </summary>
		const int REQUIRED_BACKGROUND_TIME_FOR_UPDATE = 60 * 60;

		[Inject]
		public bool forced {get;set;}
			
		[Inject]
		public IFakeFriends fakeFriends {get;set;}

		[Inject]
		public IUser user {get;set;}

		[Inject]
		public ILifeCycleService lifeCycleService { get; set; }

		public override void Execute()
		{
			if(forced || lifeCycleService.lastBackgroundDurationSeconds > REQUIRED_BACKGROUND_TIME_FOR_UPDATE)
			{
				fakeFriends.worldLevelProgress.world = user.highestWorldIndex;
				fakeFriends.worldLevelProgress.level = user.highestLevelIndex;
			}
		}
	}
}
