/*
 * Unique Entitas component gathering one round's figures: moves, score and companion counts, extra
 * moves and health bought, objective items, specials created and merged, cascades, reshuffles,
 * history lists, the result, first win, purchases, boost use, stars and objective progress, with
 * Reset to clear it.
 */
using Entitas;
using Entitas.CodeGenerator;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    [SingleEntity, Unique]
    public interface ILastRoundStatistics
    {
        int moves { get; set; }
        int score { get; set; }
        int companionUsed { get; set; }
        int movesCompanionCharged { get; set; } //how many moves are a companion charged
        /// <summary>
        /// Each history list is a List&lt;int&gt; with a setter, so a caller can either append to
        /// the current list or replace it.
        /// </summary>
        List<int> movesCompanionChargedHistory { get; set; } //per move a list of amount of charges
        int companionRequiredCharge { get; set; }
        int companionTotalCharge { get; set; }
        int extraMovesBought { get; set; }
        int extraHealthBought { get; set; }
        int objectiveItemsRequired { get; set; }
        int objectiveItemsCollected { get; set; }
        int bulletsCreated { get; set; }
        int bombsCreated { get; set; }
        int rainbowsCreated { get; set; }
        int supersMerged { get; set; }
        int amountCascades { get; set; }
        int amountReshuffles { get; set; }
        bool gemRefilled { get; set; }
        List<int> cascadesHistory { get; set; }
        List<int> possibleMovesHistory { get; set; }
        List<int> matchesScoreHistroy { get; set;}
        /// <summary>
        /// Result is a type nested in LastRoundStatistics.
        /// </summary>
        LastRoundStatistics.Result result { get; set; }
        bool wonForTheFirstTime { get; set; }
        /// <summary>
        /// Purchases are counted per string key and boosts per BoostType, with purchased boost uses
        /// kept in a dictionary of their own.
        /// </summary>
        IDictionary<string, int> itemsBought { get; set; }
        IDictionary<BoostType, int> boostsUsed { get; set; }
        IDictionary<BoostType, int> purchasedBoostsUsed { get; set; }
        int stars { get; set; }
        List<ObjectiveProgress> objectivesProgress { get; set; }
        float objectivesCompletedFraction { get; set; }

        void Reset();
    }
}
