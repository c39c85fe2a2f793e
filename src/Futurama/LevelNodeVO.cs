/*
 * Plain data for one level node, handed per index to the node's UpdateNode by
 * LevelNodesContainer.SetLevelData.
 */
namespace Alsanor.Futurama
{
    public class LevelNodeVO
    {
        public bool isUnlocked;
        public string label;
        public int starsAmount;
        public bool showUnlock;
        public bool animateStarsEarned;
        public bool showTimeLocked;
        public bool showCollectibles;
    }
}
