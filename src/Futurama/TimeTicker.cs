namespace Alsanor.Futurama
{
	/// <summary>
	/// Keeps the app's start time and the last frame and slow-update deltas, as the tick service
	/// reports them.
	/// </summary>
	public class TimeTicker : ITimeTicker
	{
		public TimeTicker()
		{
		}

		/// <summary>
		/// Epoch seconds of the app start.
		/// </summary>
		public int startTime { get; set; }

		public float delta { get; private set; }

		public float deltaSlow { get; private set; }

		public void Update( float deltaTime )
		{
			delta = deltaTime;
		}

		public void SlowUpdate( float deltaTime )
		{
			deltaSlow = deltaTime;
		}
	}
}
