using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// In the last hurrah the charge left in the companion turns into score: a full companion is
    /// worth settings.companionChargeScore, a partly charged one its share of it. The companion
    /// is emptied, and its view shows the score.
    /// </summary>
    public class LastHurrahScoreCompanion : Command
    {
        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public IScore score { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public CompanionChargeScoredSignal companionChargeScored { get; set; }

        public override void Execute()
        {
            int chargeScore = (int)(companion.ExtractCharge() * settings.companionChargeScore);
            score.ScoreCompanionCharge(chargeScore);
            companionChargeScored.Dispatch(chargeScore);
        }
    }
}
