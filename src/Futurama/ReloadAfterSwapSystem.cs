namespace Alsanor.Futurama
{
	/// <summary>
	/// Run by InitMove after each swap: every item with a Reloadable under ReloadingAfterSwap gets
	/// its listed components back (a cannon its ToRotate, a spider cage its ToMoveSpider), so each
	/// of them acts once per move.
	/// </summary>
	public class ReloadAfterSwapSystem : IFuturamaSystem
	{
		[Inject]
		public IEntityCache entityCache { get; set;}

		public bool isEmpty
		{
			get { return entityCache.GetCollection(new int[] { CId.ReloadingAfterSwap }).Count == 0; }
		}

		public void Execute()
		{
			foreach(var item in entityCache.GetCollection(new int[] { CId.ReloadingAfterSwap }))
			{
				var reloadable = item.GetComponent<Reloadable>(CId.ReloadingAfterSwap);
				foreach(var componentId in reloadable.componentIdsToReload)
				{
					item.EnsureComponent(componentId);
				}
			}
		}
	}
}
