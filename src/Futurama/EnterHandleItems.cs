using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Before the set-off items are handled, every item with a Reloadable under
	/// ReloadingBeforeHandleItem gets its listed components back (a cannon can be set off again).
	/// </summary>
	public class EnterHandleItems : Command
	{
		[Inject]
		public IGamePhases phases { get; set;}

		[Inject]
		public IEntityCache entityCache { get; set;}

		public override void Execute()
		{
			foreach(var item in entityCache.GetCollection(new int[] { CId.ReloadingBeforeHandleItem }))
			{
				var reloadable = item.GetComponent<Reloadable>(CId.ReloadingBeforeHandleItem);
				foreach(var componentId in reloadable.componentIdsToReload)
				{
					item.EnsureComponent(componentId);
				}
			}

			phases.Enter(PhaseType.HandleItems);
		}
	}
}
