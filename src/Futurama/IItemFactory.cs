/*
 * Sets up Entitas entities as board items. Every Init method receives the entity to configure
 * instead of creating one, and all of them except InitBoostItem also take an int index. Each
 * returns void, so whatever a call sets up ends up on the passed entity or in other state. Reset
 * takes only an entity. Optional parameters take the defaults declared here whenever a call goes
 * through this interface, so changing one here changes all such callers.
 */
using Entitas;

namespace Alsanor.Futurama
{
    public interface IItemFactory
    {
        /// <summary>
        /// InitEmptyItem and InitNoneItem are the only calls that take a LayerId, so for these two
        /// the caller picks the layer.
        /// </summary>
        void InitEmptyItem(Entity item, int index, LayerId layerId);
        /// <summary>
        /// InitField, InitCover and InitTutorial take the item type as a string, while
        /// InitDroppingItem takes an ItemTypeId instead.
        /// </summary>
        void InitField(Entity item, string type, int index, bool initFromLevelData);
        void InitCover(Entity item, string type, int index, bool initFromLevelData);
        /// <summary>
        /// hitpoints defaults to 1 here and in seven other initialisers, down to
        /// InitMarmaladeCover.
        /// </summary>
        void InitBackgroundField(Entity item, int index, bool initFromLevelData, int hitpoints = 1);
        void InitCreatorFields(Entity item, int index, bool initFromLevelData, int hitpoints = 1);
        void InitEmptyField(Entity item, int index);
        void InitExitField(Entity item, int index);
        void InitNormalField(Entity item, int index);
        void InitNormalGem(Entity item, int index, ColorId colorId);
        void InitWindowGem(Entity item, int index);
        void InitInvisibleWindowGem(Entity item, int index);
        void InitBlockingGem(Entity item, int index);
        void InitIronBlockingGem(Entity item, int index);
        void InitGlue(Entity item, int index);
        void InitSpawningField(Entity item, int index);
        void InitDirtGem(Entity item, int index, bool initFromLevelData, int hitpoints = 1);
        void InitDroppingItem(Entity item, int index, ItemTypeId typeId);
        void InitLayeredItem(Entity item, int index, bool initFromLevelData, int hitpoints = 1);
        void InitIronWall(Entity item, int index, bool initFromLevelData, int hitpoints = 1);
        void InitViralFactoryItem(Entity item, int index);
        /// <summary>
        /// InitViralItem is the only one that also makes initFromLevelData optional, defaulting to
        /// false.
        /// </summary>
        void InitViralItem(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1);
        /// <summary>
        /// options is an extra string that only InitCagedCover and InitMarmaladeCover take.
        /// </summary>
        void InitCagedCover(Entity item, int index, bool initFromLevelData, int hitpoints = 1, string options = "");
        void InitBomb(Entity item, int index);
        void InitBullet(Entity item, int index);
        void InitRainbow(Entity item, int index);
        void InitBulletBomb(Entity item, int index);
        void InitBulletStar(Entity item, int index);
        void InitDoubleBomb(Entity item, int index);
        void InitDoubleRainbow(Entity item, int index);
        void InitRainBomb(Entity item, int index);
        void InitRainBullet(Entity item, int index);
        void InitColumnBursterEffect(Entity item, int index);
        void InitTutorialCover(Entity item, int index);
        void InitNoneItem(Entity item, int index, LayerId layerId);
        void InitTutorial(Entity item, string type, int index);
        void InitCompanionColorCollect(Entity item, int index);
        void InitClimber(Entity item, int index, ColorId colorId);
        void InitSpawnClimberCover(Entity item, int index);
        void InitInkSplash(Entity item, int index);
        void InitBlackHole(Entity item, int index);
        void InitBoostItem(Entity item);
        /// <summary>
        /// colorCount defaults to 6 when a caller omits it.
        /// </summary>
        void InitWheel(Entity item, int index, bool initFromLevelData, int colorCount = 6);
        void InitSnake(Entity item, int index);
        /// <summary>
        /// InitCannon takes a rotating flag, while InitCannonGem takes a ColorId and an int
        /// direction.
        /// </summary>
        void InitCannon(Entity item, int index, bool rotating);
        void InitCannonGem(Entity item, int index, ColorId colorId, int direction);
        void InitQuestionGem(Entity item, int index, ColorId colorId);
        void InitMarmaladeCover(Entity item, int index, bool initFromLevelData, int hitpoints = 1, string options = "");
        void InitKeyItem(Entity item, int index, ColorId colorId);
        void InitDroppableSpawningField(Entity item, int index);
        void InitAttackDrone(Entity item, int index);
        void Reset(Entity item);
        void InitNibblonian(Entity item, int index);
        void InitWarpField(Entity item, int index, ColorId colorId);
        void InitConverter(Entity item, int index);
        void InitShotgun(Entity item, int index);
        void InitConveyorBlocker(Entity item, int index);
    }
}
