/*
 * Defines the string markers for player progress steps: a boost being introduced, unlocked or
 * gifted, and a story popup having been shown. Values are short abbreviations, and each must
 * differ from the rest for the markers to stay distinguishable. Renaming a constant is harmless,
 * but changing a value makes it a different marker.
 */
namespace Alsanor.Futurama
{
    public class ProgressMarker
    {
        public const string None = "";

        public const string COMPANION_PRECHARGE_INTRODUCED =  "CompPrechIn";
        public const string SPAWN_BULLET_BOMB_RAINBOW_INTRODUCED = "SpawnBBRIn";
        public const string COLOR_SORT_INTRODUCED = "ColSortIn";

        public const string COMPANION_PRECHARGE_UNLOCKED =  "CompPrechUnl";
        public const string SPAWN_BULLET_BOMB_RAINBOW_UNLOCKED = "SpawnBBRUnl";
        public const string COLOR_SORT_UNLOCKED = "ColSortUnl";

        public const string TILE_CLEAR_UNLOCKED = "TiClUn";
        public const string HAILSTORM_UNLOCKED = "HailSUn";
        public const string SUPER_DRONE_DELIVERY_UNLOCKED = "SupDDUn";
      
        public const string COMPANION_PRECHARGE_GIFTED =  "CompPrechGi";
        public const string SPAWN_BULLET_BOMB_RAINBOW_GIFTED = "SpawnBBRGi";
        public const string COLOR_SORT_GIFTED = "ColSortGi";
        public const string TILE_CLEAR_GIFTED = "TiClUnGi";
        public const string HAILSTORM_GIFTED = "HailSGi";
        public const string SUPER_DRONE_DELIVERY_GIFTED = "SupDDGi";

        public const string SHOWED_DISABLE_STORY = "DisStoryPop";
    }
}
