/*
 * Declares a score tally that stores an amount, color and delay for each field, applies a
 * multiplier and adds companion charge score.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public interface IScore
	{
		int amount { get; }

		void AddScore( int amount, int fieldIndex, Color color, float delay );
		void ScoreCompanionCharge( int chargeScore );

		void SetMultiplier( float multiplier );

		int GetFieldScore( int fieldIndex );
		Color GetFieldScoreColor( int fieldIndex );
		float GetFieldScoreDelay( int fieldIndex );

		void Reset();
	}
}
