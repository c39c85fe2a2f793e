/*
 * Collects asset paths for game, board item, companion and UI prefabs, plus a few graphics
 * folders, as constants so loading code refers to one place. Paths are relative and carry no file
 * extension. Entries holding {0} are templates that must go through string.Format with a name
 * before use, which CharacterSpriteAssetPath does for character images.
 */
namespace Alsanor.Futurama
{
    public class PrefabAssetPath
    {
        /// <summary>
        /// Each string must match the asset's folder and file name exactly; the constant name need
        /// not. For example, BOARD_ITEM_LAYERED_ITEM points at FishcanPrefab, so renaming an asset
        /// means editing the string here.
        /// </summary>
        public const string GAME = "Prefabs/Game/Game";
        public const string BOARD = "Prefabs/Game/Board";

        public const string STATIC_BOARD_ITEM = "Prefabs/Game/Items/StaticBoardItem";

        public const string BOARD_ITEM_NORMAL = "Prefabs/Game/Items/NormalGemPrefab";
        public const string BOARD_ITEM_WINDOW = "Prefabs/Game/Items/WindowPrefab";

        public const string PORTAL_ENTRANCE = "Prefabs/Game/Items/PortalEntrancePrefab";
        public const string PORTAL_EXIT = "Prefabs/Game/Items/PortalExitPrefab";

        public const string BOARD_ITEM_BOMB = "Prefabs/Game/Items/BombPrefab";
        public const string BOARD_ITEM_DOUBLE_BOMB = "Prefabs/Game/Items/DoubleBombPrefab";
        public const string BOARD_ITEM_BULLET = "Prefabs/Game/Items/BulletPrefab";
        public const string BOARD_ITEM_BULLETSTAR = "Prefabs/Game/Items/BulletStarPrefab";
        public const string BOARD_ITEM_BULLETBOMB = "Prefabs/Game/Items/BulletBombPrefab";
        public const string BOARD_ITEM_RAINBOW = "Prefabs/Game/Items/RainbowPrefab";
        public const string BOARD_ITEM_RAINBOW_BOMB = "Prefabs/Game/Items/RainbowBombPrefab";
        public const string BOARD_ITEM_RAINBOW_BULLET = "Prefabs/Game/Items/RainbowBulletPrefab";
        public const string BOARD_ITEM_DOUBLE_RAINBOW = "Prefabs/Game/Items/DoubleRainbowPrefab";
        public const string BOARD_ITEM_LAYERED_ITEM = "Prefabs/Game/Items/FishcanPrefab";
        public const string BOARD_ITEM_IRON_WALL = "Prefabs/Game/Items/IronWallPrefab";
        public const string BOARD_ITEM_IRON_BLOCKER = "Prefabs/Game/Items/IronBlockerPrefab";
        public const string BOARD_ITEM_CAGED_ITEM = "Prefabs/Game/Items/CagedItemPrefab";
        public const string BOARD_ITEM_VIRAL_ITEM = "Prefabs/Game/Items/ViralItemPrefab";
        public const string BOARD_ITEM_DIRT = "Prefabs/Game/Items/DirtPrefab";
        public const string BOARD_ITEM_BACKGROUND_FIELD = "Prefabs/Game/Items/BackgroundFieldPrefab";
        /// <summary>
        /// Not every file name ends in Prefab: DefaultBackgroundField, ExitField, RustySphereboom
        /// and ConveyorField do not, so a suffix cannot be appended by rule.
        /// </summary>
        public const string BOARD_ITEM_DEFAULT_BACKGROUND_FIELD = "Prefabs/Game/Items/DefaultBackgroundField";
        public const string BOARD_ITEM_EXIT_FIELD = "Prefabs/Game/Items/ExitField";
        public const string BOARD_ITEM_CREATOR_FIELD = "Prefabs/Game/Items/CreatorFieldPrefab";

        public const string BOARD_ITEM_MAGNETCOVER = "Prefabs/Game/Items/MagnetCoverItemPrefab";

        public const string BOARD_ITEM_DROPPING = "Prefabs/Game/Items/DroppingItemPrefab";

        public const string BOARD_ITEM_COLUMN_BURSTER_EFFECT = "Prefabs/Game/Items/ColumnBursterEffectPrefab";

        public const string BOARD_ITEM_LAYER = "Prefabs/Game/BoardItemLayer";

        public const string BOARD_ITEM_CLIMBER = "Prefabs/Game/Items/ClimberPrefab";
        public const string BOARD_ITEM_CANNON = "Prefabs/Game/Items/CannonPrefab";
        public const string BOARD_ITEM_CANNON_GEM = "Prefabs/Game/Items/CannonGemPrefab";
        public const string BOARD_ITEM_WHEEL = "Prefabs/Game/Items/WheelPrefab";
        public const string BOARD_ITEM_INK_SPLASH = "Prefabs/Game/Items/InkSplashPrefab";

        public const string BOARD_ITEM_RUSTY_SPHEREBOOM = "Prefabs/Game/Items/RustySphereboom";
        public const string BOARD_ITEM_MARMALADE = "Prefabs/Game/Items/MarmaladePrefab";
        public const string BOARD_ITEM_CHEST = "Prefabs/Game/Items/ChestPrefab";

        /// <summary>
        /// BOOST_VIEW lives under Prefabs/Game/Boosts, while the large boost icons further down are
        /// a template under Prefabs/UI/Boosts.
        /// </summary>
        public const string BOOST_VIEW = "Prefabs/Game/Boosts/BoostView";
        
        public const string BOARD_ITEM_TUTORIAL_COVER = "Prefabs/Game/Items/TutorialCoverPrefab";
        public const string BOARD_ITEM_VIRAL_FACTORY = "Prefabs/Game/Items/ViralFactoryPrefab";
        public const string BOARD_ITEM_QUESTION = "Prefabs/Game/Items/QuestionPrefab";
        public const string BOARD_ITEM_KEY = "Prefabs/Game/Items/KeyPrefab";

        public const string BOARD_ITEM_ATTACK_DRONE = "Prefabs/Game/Items/AttackDronePrefab";
        public const string BOARD_ITEM_WARP_FIELD = "Prefabs/Game/Items/WarpFieldPrefab";
        public const string BOARD_ITEM_BLACK_HOLE = "Prefabs/Game/Items/BlackHolePrefab";

        public const string BOARD_ITEM_CONVEYOR_FIELD = "Prefabs/Game/Items/ConveyorField";
        public const string BOARD_ITEM_CONVEYOR_BLOCKER = "Prefabs/Game/Items/ConveyorBlockerPrefab";
        public const string BOARD_ITEM_CONVERTER = "Prefabs/Game/Items/ConverterPrefab";

        /// <summary>
        /// Companion prefabs sit in the same Items folder as board items; only the COMPANION_
        /// prefix in the constant names sets them apart.
        /// </summary>
        public const string COMPANION_ITEM_COLOR_COLLECT = "Prefabs/Game/Items/CompanionColorCollectPrefab";
        public const string COMPANION_SNAKE = "Prefabs/Game/Items/SnakePrefab";
        public const string COMPANION_NIBBLONIAN = "Prefabs/Game/Items/NibblonianPrefab";

        public const string TOUCH_COLLIDER = "Prefabs/Game/TouchCollider";

        public const string COMPANION_VIEW = "Prefabs/UI/Companion";

        public const string TUTORIAL_UI_VIEW = "Prefabs/UI/TutorialUIScreen";

        public const string UI_SELECTOR_VIEW = "Prefabs/UI/Sidebar/LanguageSelector";

        /// <summary>
        /// From here on each value is a format template; used raw, the literal "{0}" would stay in
        /// the path. The last two templates point under Graphics rather than Prefabs.
        /// </summary>
        public const string UI_COLLECTIONS_CARD_PACK = "Prefabs/UI/Collections/{0}";
        
        public const string CHARACTER = "Prefabs/Characters/{0}";

        public const string OBJECTIVE_ICON = "Prefabs/UI/Objectives/Icons/{0}";

        public const string BOOST_LARGE_ICON = "Prefabs/UI/Boosts/LargeIcons/{0}";

        public const string WORLD_THUMBNAIL = "Graphics/WorldThumbnails/{0}";

        public const string CHARACTER_IMAGE = "Graphics/Characters/{0}";

        /// <summary>
        /// Fills the CHARACTER_IMAGE template with the given name, so "Hero" gives
        /// "Graphics/Characters/Hero". A null name formats as an empty string, giving the bare
        /// folder path "Graphics/Characters/". A name containing slashes adds subfolders.
        /// </summary>
        public static string CharacterSpriteAssetPath(string character)
        {
            return string.Format(CHARACTER_IMAGE, character);
        }
    }
}
