using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The round's score. Every add is multiplied by the current multiplier and also kept per
    /// field, with the colour and delay of its score text; Reset clears the per-field part and
    /// the multiplier, while the total stays.
    /// </summary>
    public class Score : IScore
    {
        private readonly Dictionary<int, int> _fieldScores = new Dictionary<int, int>();
        private readonly Dictionary<int, Color> _fieldColors = new Dictionary<int, Color>();
        private readonly Dictionary<int, float> _fieldDelays = new Dictionary<int, float>();
        private float _multiplier = 1f;

        public int amount { get; private set; }

        /// <summary>
        /// A second add on the same field sums up the score and takes the newer colour and delay.
        /// </summary>
        public void AddScore(int amount, int fieldIndex, Color color, float delay)
        {
            var scored = (int)(amount * _multiplier);
            this.amount += scored;
            _fieldScores[fieldIndex] = GetFieldScore(fieldIndex) + scored;
            _fieldColors[fieldIndex] = color;
            _fieldDelays[fieldIndex] = delay;
        }

        /// <summary>
        /// The score earned by charging the companion counts to the total only.
        /// </summary>
        public void ScoreCompanionCharge(int chargeScore)
        {
            amount += chargeScore;
        }

        public void SetMultiplier(float multiplier)
        {
            _multiplier = multiplier;
        }

        /// <summary>
        /// 0 for a field that scored nothing since the last Reset.
        /// </summary>
        public int GetFieldScore(int fieldIndex)
        {
            int score;
            return _fieldScores.TryGetValue(fieldIndex, out score) ? score : 0;
        }

        public Color GetFieldScoreColor(int fieldIndex)
        {
            Color color;
            return _fieldColors.TryGetValue(fieldIndex, out color) ? color : Color.white;
        }

        public float GetFieldScoreDelay(int fieldIndex)
        {
            float delay;
            return _fieldDelays.TryGetValue(fieldIndex, out delay) ? delay : 0f;
        }

        public void Reset()
        {
            _fieldScores.Clear();
            _fieldColors.Clear();
            _fieldDelays.Clear();
            _multiplier = 1f;
        }
    }
}
