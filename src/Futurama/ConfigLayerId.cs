/*
 * Defines the one-character symbols used in level layer grids, and tables that turn each symbol
 * into an ItemTypeId, together with event-type string keys. Layer names select a grid, and the
 * symbol set to use depends on the layer. The same character means different things in cover,
 * field, item and tutorial grids, so a lookup must go through the table for the layer being read.
 * The tables are many-to-one: several symbols can yield the same ItemTypeId, so the symbol cannot
 * be recovered from it.
 */
namespace Alsanor.Futurama
{
    public class ConfigLayerId 
    {
        public const string FIELDS = "fields";
        public const string ITEMS = "items";
        public const string COVERS = "covers";
        public const string TUTORIAL = "tutorial";
        public const string COLORS = "colors";
        public const string HITPOINTS = "hitpoints";
        public const string TYPES = "types";
        public const string OPTIONS = "options";
    }

    /// <summary>
    /// Letter case matters here, because the table uses the default ordinal, case-sensitive string
    /// comparer. So "p" is a portal entrance and "P" an exit, and "m" is marmalade while "M" is a
    /// magnet.
    /// </summary>
    public class ConfigCoverType 
    {
        public const string CAGED = "#";
        public const string EMPTY = "-";
        public const string MAGNET = "M";
        public const string PORTAL_ENTRANCE = "p";
        public const string PORTAL_EXIT = "P";
        public const string SPAWN_CLIMBER = "S";
        public const string MARMALADE = "m";
        public const string CHEST = "C";
        
        /// <summary>
        /// Built once when the class is first used. The indexer throws KeyNotFoundException for a
        /// symbol not listed, so unknown input needs TryGetValue or ContainsKey. Adding a constant
        /// whose value matches an existing key makes the initializer throw, which surfaces as a
        /// TypeInitializationException on first access.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, ItemTypeId> ToItemTypeId = new System.Collections.Generic.Dictionary<string, ItemTypeId> ()
        { 
            {CAGED, ItemTypeId.Caged },
            {EMPTY, ItemTypeId.Empty },
            {MAGNET, ItemTypeId.Magnet },
            {PORTAL_ENTRANCE, ItemTypeId.PortalEntrance },
            {PORTAL_EXIT, ItemTypeId.PortalExit},
            {SPAWN_CLIMBER, ItemTypeId.SpawnClimberField },
            {MARMALADE, ItemTypeId.Marmalade },
            {CHEST, ItemTypeId.Chest }
        };
    }

    /// <summary>
    /// Tutorial grid symbols have no ItemTypeId table. "O" and "X" overlap with the field NORMAL
    /// and BACKGROUND values, so a tutorial grid cannot be read through the field table without
    /// changing meaning.
    /// </summary>
    public class ConfigTutorialType 
    {
        public const string COVER = "O";
        public const string BLOCKER = "X";
        public const string EMPTY = "-";
    }

    public class ConfigFieldType 
    {
        public const string NORMAL = "O";
        public const string EMPTY = "-";
        public const string BACKGROUND = "X";
        public const string SPAWNER = "A";
        public const string CREATOR = "C";
        public const string EXIT = "E";
        public const string WARP_FIELD = "f";
        public const string DROPPABLE_SPAWNER = "N";
        public const string CONVEYOR_PLATFORM = ">";
        public const string CONVEYOR_GAP = "~";

        /// <summary>
        /// Two pairs collapse here: DROPPABLE_SPAWNER and SPAWNER both give Spawning, and
        /// CONVEYOR_PLATFORM and CONVEYOR_GAP both give ConveyorField. Code that needs the
        /// difference must keep the raw symbol. NORMAL gives ItemTypeId.None rather than a field
        /// item.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, ItemTypeId> ToItemTypeId = new System.Collections.Generic.Dictionary<string, ItemTypeId> ()
        {
            {NORMAL, ItemTypeId.None},
            {EMPTY, ItemTypeId.Empty},
            {BACKGROUND, ItemTypeId.BackgroundField},
            {SPAWNER, ItemTypeId.Spawning},
            {CREATOR, ItemTypeId.Creator},
            {EXIT, ItemTypeId.ExitField},
            {DROPPABLE_SPAWNER, ItemTypeId.Spawning},
            {WARP_FIELD, ItemTypeId.WarpField},
            {CONVEYOR_PLATFORM, ItemTypeId.ConveyorField},
            {CONVEYOR_GAP, ItemTypeId.ConveyorField}
        };
    }

    /// <summary>
    /// In this table "-" is WINDOW and empty is "o", unlike the cover and field grids, where "-"
    /// means empty. Likewise "C" is a cannon here, but a chest among covers and a creator among
    /// fields.
    /// </summary>
    public static class ConfigItemType
    {
        public const string RANDOM_COLOR = "?";
        public const string BLOCKER = "+";
        public const string IRON_BLOCKER = "i";
        public const string GLUE = "G";
        public const string LAYERED = "=";
        public const string IRON_WALL = "I";
        public const string DIRT = "d";
        public const string WINDOW = "-";
        public const string INVISIBLE_WINDOW = "_";
        public const string NORMAL = "*";
        public const string EMPTY = "o";
        public const string BOMB = "b";
        public const string DOUBLE_BOMB = "B";
        public const string RAINBOW = "r";
        public const string DOUBLE_RAINBOW = "R";
        public const string BULLET = "s";
        public const string BULLET_STAR = "S";
        public const string VIRAL = "V";
        public const string VIRAL_FACTORY = "W";
        public const string RAIN_BULLET = "X";
        public const string RAIN_BOMB = "Y";
        public const string BULLET_BOMB = "Z";
        public const string DROPPING_1 = "!";
        public const string DROPPING_2 = "|";
        public const string DROPPING_3 = ":";
        public const string CLIMBER = "c";
        public const string CANNON = "C";
        public const string CANNON_FIXED = "K";
        public const string CANNON_GEM = "g";
        public const string WHEEL = "w";
        public const string SNAKE = "n";
        public const string QUESTION = "Q";
        public const string KEY = "k";
        public const string ATTACK_DRONE = "A";
        public const string CONVERTER = "#";
        public const string CONVEYOR_BLOCKER = "^";

        /// <summary>
        /// Four pairs collapse here: RANDOM_COLOR and NORMAL both give Normal, BLOCKER and
        /// IRON_BLOCKER both give Blocking, WINDOW and INVISIBLE_WINDOW both give Window, and
        /// CANNON and CANNON_FIXED both give Cannon. The distinction within each pair survives only
        /// in the symbol.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, ItemTypeId> ToItemTypeId = new System.Collections.Generic.Dictionary<string, ItemTypeId>()
        {
            {RANDOM_COLOR, ItemTypeId.Normal},
            {BLOCKER, ItemTypeId.Blocking},
            {IRON_BLOCKER, ItemTypeId.Blocking},
            {GLUE, ItemTypeId.Glue},
            {LAYERED, ItemTypeId.Layered},
            {IRON_WALL, ItemTypeId.IronWall },
            {DIRT, ItemTypeId.Dirt},
            {WINDOW, ItemTypeId.Window},
            {INVISIBLE_WINDOW, ItemTypeId.Window},
            {NORMAL, ItemTypeId.Normal},
            {EMPTY, ItemTypeId.Empty},
            {BOMB, ItemTypeId.Bomb},
            {DOUBLE_BOMB, ItemTypeId.DoubleBomb},
            {RAINBOW, ItemTypeId.Rainbow},
            {DOUBLE_RAINBOW, ItemTypeId.DoubleRainbow},
            {BULLET, ItemTypeId.Bullet},
            {BULLET_STAR, ItemTypeId.BulletStar },
            {VIRAL, ItemTypeId.Viral },
            {VIRAL_FACTORY, ItemTypeId.ViralFactory },
            {RAIN_BULLET, ItemTypeId.RainBullet },
            {RAIN_BOMB, ItemTypeId.RainBomb },
            {BULLET_BOMB, ItemTypeId.BulletBomb },
            {DROPPING_1, ItemTypeId.Drop1},
            {DROPPING_2, ItemTypeId.Drop2},
            {DROPPING_3, ItemTypeId.Drop3},
            {CLIMBER, ItemTypeId.Climber },
            {CANNON, ItemTypeId.Cannon },
            {CANNON_FIXED, ItemTypeId.Cannon},
            {CANNON_GEM, ItemTypeId.CannonGem},
            {WHEEL, ItemTypeId.Wheel },
            {SNAKE, ItemTypeId.Snake },
            {QUESTION, ItemTypeId.Question },
            {KEY, ItemTypeId.Key },
            {ATTACK_DRONE, ItemTypeId.AttackDrone },
            {CONVERTER, ItemTypeId.Converter},
            {CONVEYOR_BLOCKER, ItemTypeId.ConveyorBlocker }
        };
    }

    public static class EventTypeIdHelper
    {
        /// <summary>
        /// Returns a fixed snake-case string for each listed event type, and "none" for every other
        /// value, including enum members added later without a case here. Some strings do not
        /// follow the member name: ShorterLivesRefillDuration gives "lives_refill_duration" and
        /// MoreCardsPerDay gives "more_cards_on_bar", so renaming a member does not change its key.
        /// </summary>
        public static string GetLocaKeyBase(EventTypeId eventType)
        {
            switch (eventType)
            {
                case EventTypeId.DoubleAdSpinReward:
                    return "double_spin_reward";
                case EventTypeId.DoubleExtraMoves:
                    return "double_extra_moves";
                case EventTypeId.ShorterLivesRefillDuration:
                    return "lives_refill_duration";
                case EventTypeId.DoubleCompanionCharge:
                    return "double_companion_charge";
                case EventTypeId.BoomBoomBombs:
                    return "boom_boom_bombs";
                case EventTypeId.UeberDoomlivery:
                    return "ueber_doomlivery";
                case EventTypeId.DoubleMeal:
                    return "double_meal";
                case EventTypeId.RainbowDays:
                    return "rainbow_days";
                case EventTypeId.HurrahMoreScore:
                    return "hurrah_more_score";
                case EventTypeId.ExtraMoves:
                    return "extra_moves";
                case EventTypeId.DoubleCollectionRewards:
                    return "double_collection_rewards";
                case EventTypeId.DoubleCards:
                    return "double_cards";
                case EventTypeId.MoreCardsPerDay:
                    return "more_cards_on_bar";
                default:
                    return "none";
            }
        }
    }
}
