/*
 * Static random source whose sequence can be fixed with SetSeed, while count tallies the draws
 * since the last SetSeed. For example, two NextInt calls and one NextFloat bring count to 3;
 * SeedWithTimer leaves count untouched.
 */
using System;

namespace Alsanor.Utils
{
	public class SeededRandom 
	{
        public SeededRandom()
        {
        }

		static Random _random = new Random();


		public static int count 
		{
			get;
			private set;
		}

		public static void SetSeed(int seed){
			count = 0;
			_random = new Random (seed);
        }

		public static void SeedWithTimer(){
			_random = new Random ();
		}
		
	    public static int NextInt(int exclusiveMax)
		{
			return NextInt (0, exclusiveMax);
		}

		public static int NextInt(int inclusiveMin, int exclusiveMax)
		{
			count++;
			return _random.Next (inclusiveMin, exclusiveMax);
		}

		public static float NextFloat()
		{
			count++;

			return (float)_random.NextDouble();
		}
	}

}
