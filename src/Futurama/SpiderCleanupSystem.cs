namespace Alsanor.Futurama
{
	/// <summary>
	/// Run by InitMove after the reload: a ToMoveSpider mark stays only on a spider cage that is
	/// still on the board, so a destroyed cage's spider does not move any more.
	/// </summary>
	public class SpiderCleanupSystem : IFuturamaSystem
	{
		[Inject]
		public IEntityCache entityCache { get; set;}

		[Inject]
		public IBoard board { get; set;}

		public bool isEmpty
		{
			get
			{
				foreach(var item in entityCache.GetCollection(new int[] { CId.ToMoveSpider }))
				{
					if(!IsLiveSpider(item))
					{
						return false;
					}
				}
				return true;
			}
		}

		public void Execute()
		{
			foreach(var item in entityCache.GetCollection(new int[] { CId.ToMoveSpider }))
			{
				if(!IsLiveSpider(item))
				{
					item.PreventComponent(CId.ToMoveSpider);
				}
			}
		}

		private bool IsLiveSpider(Entitas.Entity item)
		{
			if(!item.HasComponent(CId.Spider) || !item.HasComponent(CId.BoardPosition))
			{
				return false;
			}
			var position = item.GetComponent<BoardPosition>(CId.BoardPosition);
			return board.GetItemAt(position.layerId, position.index) == item;
		}
	}
}
