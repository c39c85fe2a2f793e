using System;
using Alsanor.ThreadSafe;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Grants or extends unlimited lives. The end time is stored in epoch seconds; time still left
    /// from an earlier grant is added to.
    /// </summary>
    public class BeginUnlimitedLives : Command
    {
        [Inject]
        public int timeInSeconds { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        public override void Execute()
        {
            Log.Info("UNLIMITED LIVES : BEGIN - " + timeInSeconds);

            var startTime = Math.Max(user.unlimitedLivesEnd, Time.EpochTime());
            user.unlimitedLivesEnd = startTime + timeInSeconds;
            user.unlimitedLivesLast = Time.EpochTime();

            saveUser.Dispatch(true);

            updateAppUI.Dispatch();
        }
    }
}
