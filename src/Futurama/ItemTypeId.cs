/*
 * Lists the item kinds, with None as the zero default value and each later member numbered one
 * above the one before it.
 */
using System;

namespace Alsanor.Futurama
{
	public enum ItemTypeId {
		None = 0,
		AttackDrone,
		BackgroundField,
		Blocking,
		Bomb,
		Bullet,
		BulletBomb,
		BulletStar,
		Cannon,
		CannonGem,
		Caged,
		Chest,
		Climber,
		Creator,
		Dirt,
		Drop1,
		Drop2,
		Drop3,
		DoubleBomb,
		DoubleRainbow,
		Empty,
		EnterField,
		ExitField,
		Glue,
		Key,
		Layered,
		Magnet,
		Normal,
		PortalEntrance,
		PortalExit,
		RainBomb,
		Rainbow,
		RainBullet,
		Question,
		Spawning,
		SpawnClimberField,
		TutorialCover,
		TutorialBlocker,
		Viral,
		ViralFactory,
		Window,
		Wheel,
		Snake,
		IronWall,
		Spider,
		Marmalade,
		TintSplash,
		Nibblonian,
		WarpField,
		ConveyorField,
		Converter,
		RustySphereboom,
		/// <summary>
		/// Members added after this keep existing numeric values, while inserting one earlier
		/// shifts every later value; ConveyorBlocker is currently 52.
		/// </summary>
		ConveyorBlocker
	}
}
