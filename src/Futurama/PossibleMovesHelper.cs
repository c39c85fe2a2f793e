/*
 * Extension method that scores a list of possible moves. Each move adds 2 when its longest
 * resulting combo has more than 4 items, and 1 otherwise. Example: moves whose longest combos have
 * 3, 5 and 0 items score 1 + 2 + 1 = 4, and an empty list scores 0.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public static class PossibleMovesHelper
    {
        public static int CalculateScore(this List<PossibleMove> possibleMoves)
        {
            int score = 0;

            foreach (var possibleMove in possibleMoves)
            {
                int maxLengthCombo = FindMaxComboLength(possibleMove);
                if (maxLengthCombo > 4)
                    score +=2;
                else
                    score++;
            }

            return score;
        }

        private   static int FindMaxComboLength(PossibleMove move)
        {
            // A move with no resulting combos gets a length of 0, so it still counts 1 point.
            int max = 0;
            foreach (var resultingCombo in move.resultingCombos)
            {
                if (resultingCombo.items.Count > max)
                    max = resultingCombo.items.Count;
            }

            return max;
        }
    }
}
