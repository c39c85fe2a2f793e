/*
 * Upgrades stored user data to format version 8 by adding ten fields with starting values. These
 * are zero counters, empty boost dictionaries keyed by BoostType, jackpot reward indices of -1, a
 * false reward flag and an exported default DailyBucks object. The additions run inside
 * TryMigrateAndCatchWithLogging.
 */
namespace Alsanor.Futurama
{

    using System.Collections.Generic;
        
    using Alsanor.Services.Core.Data;
    using Alsanor.Foundation.Json;
    using Alsanor.Foundation.Json.Mutable;

    /// <summary>
    /// DBG-169 | TFD: Challenges ``Unlimited Boost`` Field : Add field 
    /// </summary>
    internal class UserDataMigration8 : BaseMigration
    {
        public UserDataMigration8() : base()
        {
            // This equals UserDataService.FORMAT_VERSION, which is also 8, making this the last
            // migration registered there.
            this.version = 8;
        }

        public override void Migrate(ISbsData sbsData)
        {
            this.TryMigrateAndCatchWithLogging(sbsData, data => {
                    data.Add("numberOfAdWheelSpins", 0);
                    data.Add("numberOfDiamondWheelSpins", 0);
                    data.Add("unlimitedBoostEnd", new Dictionary<BoostType, int>());
                    data.Add("unlimitedBoostPrevious", new Dictionary<BoostType, int>());
                    data.Add("diamondJackpotRewardIndex", -1);
                    data.Add("adSpinJackpotRewardIndex", -1);
                    data.Add("showedFacbebookLoginAmount", 0);
                    data.Add("askToFacebookLoginAfterLevel", 0);
                    data.Add("recievedFacebookLoginReward", false);
                    data.Add("dailyBucks", new User.DailyBucks().Export()); });
        }
    }
}
