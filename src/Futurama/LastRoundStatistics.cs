/*
 * Holds one round's tallies as plain settable properties that other code fills in while the round
 * runs; the class itself only sets their starting values. The constructor runs Reset, so a new
 * instance starts with zero counters, false flags, a Quit result and empty collections rather than
 * null ones. Reset builds a new instance of each list and dictionary instead of clearing the old
 * one, so a reference a caller took before Reset keeps the previous round's entries and sees none
 * of the next round's.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// What happened in the last round: moves, score, companion use, specials made, purchases and
    /// boosts used. Reset clears it for a new round.
    /// </summary>
    public class LastRoundStatistics : ILastRoundStatistics
    {
        /// <summary>
        /// How the round ended.
        /// </summary>
        public enum Result
        {
            Won,
            Lost,
            Quit
        }

        public LastRoundStatistics()
        {
            // The starting values live in Reset alone, so a fresh instance and one reused through
            // Reset begin in exactly the same state, and a property added later needs a line in
            // Reset to be included in both.
            Reset();
        }

        public int moves { get; set; }
        public int score { get; set; }
        public int companionUsed { get; set; }
        public int movesCompanionCharged { get; set; }
        public List<int> movesCompanionChargedHistory { get; set; }
        public int companionRequiredCharge { get; set; }
        public int companionTotalCharge { get; set; }
        public int extraMovesBought { get; set; }
        public int extraHealthBought { get; set; }
        public int objectiveItemsRequired { get; set; }
        public int objectiveItemsCollected { get; set; }
        public int bulletsCreated { get; set; }
        public int bombsCreated { get; set; }
        public int rainbowsCreated { get; set; }
        public int supersMerged { get; set; }
        public int amountCascades { get; set; }
        public int amountReshuffles { get; set; }
        public bool gemRefilled { get; set; }
        public List<int> cascadesHistory { get; set; }
        public List<int> possibleMovesHistory { get; set; }
        public List<int> matchesScoreHistroy { get; set; }
        public Result result { get; set; }
        public bool wonForTheFirstTime { get; set; }
        public IDictionary<string, int> itemsBought { get; set; }
        public IDictionary<BoostType, int> boostsUsed { get; set; }
        public IDictionary<BoostType, int> purchasedBoostsUsed { get; set; }
        public int stars { get; set; }
        public List<ObjectiveProgress> objectivesProgress { get; set; }
        public float objectivesCompletedFraction { get; set; }

        /// <summary>
        /// Counters go back to zero and the lists and dictionaries are replaced by empty ones. The
        /// result reads Quit until the round ends otherwise.
        /// </summary>
        public void Reset()
        {
            moves = 0;
            score = 0;
            companionUsed = 0;
            movesCompanionCharged = 0;
            // A new list, not a cleared one: a caller still holding the old
            // movesCompanionChargedHistory keeps the finished round's values, and anything it
            // appends there no longer reaches this object.
            movesCompanionChargedHistory = new List<int>();
            companionRequiredCharge = 0;
            companionTotalCharge = 0;
            extraMovesBought = 0;
            extraHealthBought = 0;
            objectiveItemsRequired = 0;
            objectiveItemsCollected = 0;
            bulletsCreated = 0;
            bombsCreated = 0;
            rainbowsCreated = 0;
            supersMerged = 0;
            amountCascades = 0;
            amountReshuffles = 0;
            gemRefilled = false;
            cascadesHistory = new List<int>();
            possibleMovesHistory = new List<int>();
            matchesScoreHistroy = new List<int>();
            result = Result.Quit;
            wonForTheFirstTime = false;
            // The three dictionaries start empty, so a key nothing has counted yet is simply
            // absent; reading such a key with the indexer throws KeyNotFoundException, so a reader
            // that expects zero for an unused item or boost has to use TryGetValue or ContainsKey.
            itemsBought = new Dictionary<string, int>();
            boostsUsed = new Dictionary<BoostType, int>();
            purchasedBoostsUsed = new Dictionary<BoostType, int>();
            stars = 0;
            objectivesProgress = new List<ObjectiveProgress>();
            objectivesCompletedFraction = 0f;
        }
    }
}
