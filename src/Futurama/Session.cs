/*
 * Tracks, for one session, how many rounds were played and which world and level pairs have been
 * played at least once.
 */
using System.Collections.Generic;
using System;

namespace Alsanor.Futurama
{
    public class Session : ISession
    {

        public int roundsPlayed {get; private set;}

        /// <summary>
        /// Lookups in this set rely on the equality and hash of WorldLevelPair.
        /// </summary>
        private HashSet<WorldLevelPair> _playedLevels { get; set; }
        public Session()
        {
            _playedLevels = new HashSet<WorldLevelPair>();
        }

        public bool HasPlayedLevel(int worldIndex, int levelIndex) {
            WorldLevelPair checkPair = new WorldLevelPair() {
                world = worldIndex,
                    level = levelIndex
            };

            return _playedLevels.Contains(checkPair);
        }

        /// <summary>
        /// Every call counts a round, but each pair is stored once: playing world 1 level 3 twice
        /// gives roundsPlayed 2 and one stored pair.
        /// </summary>
        public void AddPlayedLevel(int worldIndex, int levelIndex) {
            roundsPlayed++;
            
            WorldLevelPair newPair = new WorldLevelPair() {
                world = worldIndex,
                    level = levelIndex
            };

            if (!_playedLevels.Contains(newPair)) {
                _playedLevels.Add(new WorldLevelPair() {
                    world = worldIndex,
                        level = levelIndex
                });
            }
        }
    }
}
