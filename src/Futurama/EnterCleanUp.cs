using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// After the dissolves, destroys every item that was taken off the board (its cell holds
	/// another entity now), with its view, before the board is refilled.
	/// </summary>
	public class EnterCleanUp : Command
	{
		[Inject]
		public IGamePhases phases { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IEntityCache entityCache { get; set;}

		[Inject]
		public IHint hint { get; set;}

		public override void Execute()
		{
			var removed = new List<Entity>();
			foreach(var item in entityCache.GetCollection(new int[] { CId.BoardPosition }))
			{
				var position = item.GetComponent<BoardPosition>(CId.BoardPosition);
				if(board.GetItemAt(position.layerId, position.index) != item)
				{
					removed.Add(item);
				}
			}

			foreach(var item in removed)
			{
				if(item.HasComponent(CId.ViewComponent))
				{
					var viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
					if(viewComponent != null && viewComponent.view != null)
					{
						viewComponent.view.Remove();
					}
				}
				hint.hintedItems.Remove(item);
				entityCache.DestroyEntity(item);
			}

			phases.Enter(PhaseType.Cleanup);
		}
	}
}
