/*
 * Groups string constants named for sprites of fields, collectables, covers, gems, climbers,
 * cannons, wheels, question items, chests, keys, conveyors and converters. Because they are const,
 * each value is copied into the calling code when it is compiled, so a changed value only takes
 * effect after its users are rebuilt. C# string equality is case-sensitive by default, so the
 * mixed casing between groups must be reproduced exactly.
 */
namespace Alsanor.Futurama
{
	public class SpriteId
	{
		public const string FIELD = "hex_";
		public const string EXIT_FIELD = "exit";
		public const string ENTER_FIELD_EDITOR = "hex_entrance";
		/// <summary>
		/// This has the same value as ENTER_FIELD_EDITOR, so anything keyed by the value cannot
		/// tell the two apart.
		/// </summary>
		public const string SPAWN_CLIMBER_FIELD_EDITOR = "hex_entrance";

		//COLLECTABLE
		public const string BOMB = "bomb";
		public const string BULLET = "bullet";
		public const string RAINBOW = "rainbow";
		/// <summary>
		/// Combined collectable names are joined with no separator, unlike the underscore style of
		/// the field group.
		/// </summary>
		public const string DOUBLE_BOMB = "doublebomb";
		public const string RAIN_BOMB = "rainbomb";
		public const string RAIN_BULLET = "rainbullet";
		public const string BULLET_BOMB = "bulletbomb";
		public const string DOUBLE_RAINBOW = "doublerainbow";
		public const string BULLET_STAR = "bulletstar";

		//FIELDS
		public const string LAYERED_ITEM = "layer_";
		public const string DIRT_ITEM = "dirt_";

		public const string IRON_WALL = "iron_wall_";

		public const string DROPPING_1_ITEM = "drop1";
		public const string DROPPING_2_ITEM = "drop2";
		public const string DROPPING_3_ITEM = "drop3";
		public const string DROPPABLE_SPAWNER = "droppable_spawner";

		public const string CAGED_COVER = "caged_";
		public const string CREATOR_FIELD = "creator_";
		public const string MAGNET_COVER = "magnet";
		public const string VIRAL_ITEM = "viral_";
		/// <summary>
		/// This does not start with VIRAL_ITEM's "viral_", so a test on that prefix will not match
		/// it.
		/// </summary>
		public const string VIRAL_FACTORY_ITEM = "chocolate_machine";

		/// <summary>
		/// "random_color" differs from RANDOM's plain "random" further down.
		/// </summary>
		public const string RANDOM_GEM = "random_color";
		public const string BLUE_GEM = "blue";
		public const string GREEN_GEM = "green";
		public const string PINK_GEM = "pink";
		public const string LIGHTBLUE_GEM = "lightblue";
		public const string RED_GEM = "red";
		public const string YELLOW_GEM = "yellow";

		public const string GLUE = "glue";

		public const string WINDOW = "window";
		public const string INVISIBLE_WINDOW = "invisibleWindow";

		public const string BLOCKER = "blocker";
		public const string IRON_BLOCKER = "iron_blocker";

		public const string SPAWNER = "spawner";

		public const string EMPTY = "empty";

		/// <summary>
		/// "layer_2" starts with LAYERED_ITEM's "layer_", so a prefix test for LAYERED_ITEM also
		/// matches this value.
		/// </summary>
		public const string LAYERED_BASE = "layer_2";

		public const string PORTAL_ENTRANCE = "portal_entrance";
		public const string PORTAL_EXIT = "portal_exit";

		/// <summary>
		/// Climber values are capitalised and include Orange, which the gem, question, chest and
		/// key groups lack.
		/// </summary>
		public const string CLIMBER_BLUE = "Climber_Blue";
		public const string CLIMBER_GREEN = "Climber_Green";
		public const string CLIMBER_LIGHTBLUE = "Climber_LightBlue";
		public const string CLIMBER_PINK = "Climber_Pink";
		public const string CLIMBER_RED = "Climber_Red";
		public const string CLIMBER_YELLOW = "Climber_Yellow";
		public const string CLIMBER_ORANGE = "Climber_Orange";
		public const string CLIMBER_RANDOM = "Climber_Random";

		public const string CANNON_FIXED = "cannon_fixed_";
		public const string CANNON_ROTATING = "cannon_rotating_";
		public const string CANNON_GEM_LIGHTBLUE = "cannon_gem_lightblue_";
		/// <summary>
		/// "cannon_gem_" is also the start of CANNON_GEM_LIGHTBLUE's value.
		/// </summary>
		public const string CANNON_GEM_ = "cannon_gem_";

		public const string WHEEL = "Wheel";
		public const string WHEEL_4GEM = "Wheel_4Gem";
		public const string WHEEL_5GEM = "Wheel_5Gem";
		public const string WHEEL_6GEM = "Wheel_6Gem";

		/// <summary>
		/// Question values capitalise only the first word, unlike the all-capitalised climber and
		/// chest values.
		/// </summary>
		public const string QUESTION_BLUE = "Question_blue";
		public const string QUESTION_GREEN = "Question_green";
		public const string QUESTION_LIGHTBLUE = "Question_lightblue";
		public const string QUESTION_PINK = "Question_pink";
		public const string QUESTION_RED = "Question_red";
		public const string QUESTION_YELLOW = "Question_yellow";
		public const string QUESTION_RANDOM = "Question_random";
		public const string RANDOM = "random";

		public const string SPIDER_CAGE = "spider_caged_";

		/// <summary>
		/// The value "black" does not follow the constant's name.
		/// </summary>
		public const string ATTACK_DRONE = "black";

		public const string MARMALADE = "marmalade_";

		public const string KEY_ITEM = "key";
		public const string CHEST_BACKGROUND = "Chest_BG";
		public const string CHEST_HITPOINTS = "Chest_Lock_Lvl";
		public const string CHEST_BLUE = "Chest_Blue";
		public const string CHEST_GREEN = "Chest_Green";
		public const string CHEST_LIGHTBLUE = "Chest_LightBlue";
		public const string CHEST_PINK = "Chest_Pink";
		public const string CHEST_RED = "Chest_Red";
		public const string CHEST_YELLOW = "Chest_Yellow";

		/// <summary>
		/// Every key colour value starts with KEY_ITEM's "key", so a prefix test for "key" matches
		/// all of them.
		/// </summary>
		public const string KEY_BLUE = "key_blue";
		public const string KEY_GREEN = "key_green";
		public const string KEY_LIGHTBLUE = "key_lightblue";
		public const string KEY_PINK = "key_pink";
		public const string KEY_RED = "key_red";
		public const string KEY_YELLOW = "key_yellow";
		public const string KEY_RANDOM = "key_random";

		public const string WARP_FIELD = "warp_field_";
		public const string CONVEYOR_PLATFORM = "conveyor_platform_";
		public const string CONVEYOR_GAP = "conveyor_gap_";

		/// <summary>
		/// "converter" is the start of every other converter value in this group.
		/// </summary>
		public const string CONVERTER = "converter";
		public const string CONVERTER_BOMB = "converter_bomb";
		public const string CONVERTER_BULLET = "converter_bullet";
		public const string CONVERTER_CANNON_GEM = "converter_cannon_gem";
		public const string CONVERTER_DIRT = "converter_dirt";
		public const string CONVERTER_QUESTION = "converter_question";
		public const string CONVERTER_NORMAL = "converter_normal";
		public const string CONVERTER_RAINBOW = "converter_rainbow";
		public const string CONVERTER_RANDOM_SUPER = "converter_random_super";
	}
}
