namespace Alsanor.Utils
{
	/// We have to take care of reinitiating all threads with the synchronised seed.
	public class WhichmannHillRandom
	{
	    public WhichmannHillRandom()
	    {
	    }

		private int _seedX;
		private int _seedY;
		private int _seedZ;
	    private readonly object _lock = new object();


		public void SetSeed(int seed)
		{
			// The seed must be non-negative. C# % keeps the sign, so a negative seed can leave a
			// state of zero or below. For example, seed 100000 gives X = 9197, Y = 4 and Z = 1.
			_seedX = seed % 30268 + 1;
			seed /= 30268;
			_seedY = seed % 30306 + 1;
			seed /= 30306;
			_seedZ = seed % 30322 + 1;
		}

		public float GetRandom()
		{
			NextSeed();
			// Adds three fractions, each in [0, 1), and wraps the sum with % 1 so the result lies
			// in [0, 1).
			return (_seedX / 30269.0f + _seedY / 30307.0f + _seedZ / 30323.0f) % 1.0f;
		}

	    private void NextSeed()
	    {
	        lock (_lock)
	        {
	            _seedX = (171*_seedX)%30269;
	            _seedY = (172* _seedY)%30307;
	            _seedZ = (170*_seedZ)%30323;
            }
	    }

	    /// <summary>
	    /// Advancing n steps gives the same result as n calls to GetRandom with the values thrown
	    /// away. It costs O(n).
	    /// </summary>
	    public void JumpAhead(int n)
		{
			for (int i = 0; i < n; i++)
			{
				NextSeed();
			}
		}

		/// <summary>
		/// return rounded random int between min (inclusive) and max (exclusive)
		/// </summary>
		public int GetRandomRange(int min, int max)
		{
			// For example, min 2, max 5 and a random value of 0.7 give 2 + (int)2.1, which is 4.
			return min + (int)((max - min) * GetRandom());
		}

	}
}
