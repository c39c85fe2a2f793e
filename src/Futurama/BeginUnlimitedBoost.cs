using System;
using Alsanor.ThreadSafe;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Grants or extends a timed unlimited boost. The end time is stored in epoch seconds per boost
    /// type.
    /// </summary>
    public class BeginUnlimitedBoost : Command
    {
        [Inject]
        public BoostType boostType { get; set; }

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
            Log.Info("UNLIMITED BOOST " + boostType + " : BEGIN - " + timeInSeconds);            

            int startTime = Time.EpochTime();
            if(user.unlimitedBoostEndTimes.ContainsKey(boostType))
            {
                //if previous boost not fully expired, start tracking at previous end time
                startTime = user.unlimitedBoostEndTimes[boostType];
            }

            //if previous end time is still in the future, use that as start time to stack boosts
            //otherwise, use the true current time
            var trueStartTime = Math.Max(startTime, Time.EpochTime());

            //add time to the start time, to begin unlimited boost
            var endTime = trueStartTime + timeInSeconds;

            user.unlimitedBoostEndTimes[boostType] = endTime;
            // Records the grant moment, not the stacked start.
            user.unlimitedBoostPreviousTimes[boostType] = Time.EpochTime();

            saveUser.Dispatch(true);

            updateAppUI.Dispatch();
        }
    }
}
