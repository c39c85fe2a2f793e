/*
 * Classifies the content for a required global level as None, ContentMissing or
 * RequiredContentMissing and writes the result into the injected ReturnValue. The level's world
 * assets are checked through CheckWorldAssetAvailableSignal, and its level-start comic through the
 * asset service. The CDN sync state only decides the result when both of those are present.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class GetContentMissing : Command
	{
		public enum State
		{
			None,
			ContentMissing,
			RequiredContentMissing
		}

		[Inject]
		public IAssetService assetService { get; set; }

		[Inject]
		public ICDNContentService cdnContentService { get; set; }

		[Inject]
		public IWorldConfig worldConfig { get; set; }

		[Inject]
		public int requiredGlobalLevelIndex { get; set; }

		[Inject]
		public CheckWorldAssetAvailableSignal checkWorldAssetAviable { get; set; }

		[Inject]
		public ReturnValue<State> returnValue { get; set; }

		public override void Execute()
		{
			bool isWorldContentMissing = IsContentMissing(LevelDataProvider.CalculateWorldIndex(requiredGlobalLevelIndex), LevelDataProvider.CalculateLocalLevelIndex(requiredGlobalLevelIndex));
			bool isContentNotSynced = !cdnContentService.IsSynced();
			// Missing required content wins: absent assets give RequiredContentMissing even when
			// the CDN is also out of sync.
			returnValue.value = isWorldContentMissing ? State.RequiredContentMissing : (isContentNotSynced ? State.ContentMissing : State.None);
		}

		private bool IsContentMissing(int world, int level)
		{
			// A world index beyond the configured worlds counts as not missing; for example, index
			// 5 with five worlds (0 to 4) returns false.
			if(world > worldConfig.worlds.Count - 1)
			{
				return false;
			}

			bool isWorldMissing = IsWorldContentMissing(world);

			bool isComicMissing = IsComicContentMissing(world, level);

			return isWorldMissing ? true : isComicMissing; 
		}

		private bool IsWorldContentMissing(int index)
		{
			var isWorldAssetAvailable = new ReturnValue<bool>();
			// The bound command fills isWorldAssetAvailable during Dispatch, which is why it can
			// be read straight afterwards.
			checkWorldAssetAviable.Dispatch(index, isWorldAssetAvailable);
			return !isWorldAssetAvailable.value;
		}

		private bool IsComicContentMissing(int world, int level)
		{
			// Only a comic shown at LevelStart is checked; a level with no such comic never counts
			// as missing here.
			var comic = worldConfig.worlds[world].GetComic(level, Comic.DisplayTime.LevelStart);
			if(comic != null)
			{
				return !comic.ComicAssetsAvailable(assetService);
			}

			return false;
		}
	}
}
