/*
 * Receives frame and slow update deltas and exposes a delta for each, plus an integer start time.
 */
using UnityEngine;


namespace Alsanor.Futurama
{
	public interface ITimeTicker
	{
		int startTime { get; set; }
		float delta { get; }
		float deltaSlow { get; }

		void Update( float deltaTime );

		void SlowUpdate( float deltaTime );
	}
}
