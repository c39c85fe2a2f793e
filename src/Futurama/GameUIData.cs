/*
 * Plain holder for score, moves and a list of objective progress entries, with no logic.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class GameUIData
    {
        public int score { get; set; }
        public int moves { get; set; }
        public List<ObjectiveProgress> objectiveProgress { get; set; }
    }
}
