/*
 * Object names and format strings for the world map; the {0} entries are composite format
 * placeholders, so WORLD_NAME with 3 gives "world3".
 */
namespace Alsanor.Futurama
{
	public class WorldmapConstants
	{
		public const string WORLDMAP_CONTENT = "worldmap_content";
		public const string WORLDMAP_NODES = "nodes_grp";
		public const string SCENE_NODES = "Nodes";
		/// <summary>
		/// This regular expression matches two consecutive digits and is unanchored, so it also
		/// matches inside longer digit runs.
		/// </summary>
		public const string REGEX_NODE_NUMBER = "[0-9]{2}";
		public const string WORLD_NAME = "world{0}";

		//WorldmapCamera
		public const string WORLDMAP_CAMERA = "WorldmapCamera";
		public const string WORLDMAP_CAMERA_CONTAINER = "camera_container";
		public const string WORLDMAP_SHIP_CONTAINER = "ship_container";

		public const string WORLD_ROOT = "{0}_root";
		public const string ANIMATION_GAMEOBJECT = "{0}_animation";
		public const string PATH_ANIMATION_CLIP = "{0}_path";
	}
}
