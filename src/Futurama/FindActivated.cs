/*
 * Appends every entity at every board index, from whatever GetItemsAt returns, that has an
 * Activated component to the injected list. The list is not cleared first, so earlier contents
 * stay.
 */
using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
	public class FindActivated : Command
	{
		[Inject]
		public IList<Entity> activatedItems{get; set;}

		[Inject]
		public IBoard board {get; set;}

		public override void Execute ()
		{
			for(var index = 0; index < board.count; index ++){
				CheckItemsAt(index);
			}
		}

		private void CheckItemsAt(int index){
			var allItems = board.GetItemsAt(index);
			foreach(var item in allItems){
				if(item.HasComponent(CId.Activated)){
					activatedItems.Add(item);
				}
			}
		}


	}
}
