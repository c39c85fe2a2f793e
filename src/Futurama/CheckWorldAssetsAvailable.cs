/*
 * Reports whether a world's map assets can be used, writing the answer into the injected
 * returnValue. An index at or beyond the world count gives false. A world with no map content name
 * counts as available. Otherwise the asset service decides.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class CheckWorldAssetsAvailable : Command
    {
        [Inject]
        public IAssetService assetService { get; set; }

        [Inject]
        public IWorldConfig worldConfig { get; set;}

        [Inject]
        public int worldIndex { get; set; }

        [Inject]
        public ReturnValue<bool> returnValue { get; set;}

        public override void Execute()
        {
            bool hasAvailableAssets = false;
            World world = null;
            if(worldIndex < worldConfig.worlds.Count)
            {
                world = worldConfig.worlds[worldIndex];
                hasAvailableAssets = string.IsNullOrEmpty(world.worldMapContent) || assetService.IsResourceAvailable(world.worldMapContent);
            }

            returnValue.value = hasAvailableAssets;
        }
    }
}
