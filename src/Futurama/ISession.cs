/*
 * Tracks the rounds played this session and which world-level pairs have been played.
 */
namespace Alsanor.Futurama
{
	public interface ISession
	{
		int roundsPlayed{ get; }

		bool HasPlayedLevel( int worldIndex, int levelIndex );

		void AddPlayedLevel( int worldIndex, int levelIndex );
	}
}
