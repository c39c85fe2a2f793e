/*
 * Creates one new entity for each of four board layers at the injected index and places each on
 * the board. It then dispatches the layer-to-entity map for initialisation, with animation turned
 * off when the board reports that cell as invisible.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class AddNewItemStack : Command
    {
    	[Inject]
    	public int index{ get; set;}

    	[Inject]
    	public IBoard board{ get; set;}

		[Inject]
		public IEntityCache repo{ get; set;}

    	[Inject]
		public InitBoardItemStackSignal initBoardItemStack { get; set;}


		public override void Execute ()
		{
			var map = new Dictionary<LayerId, Entity>();

			AddToBoard(map, LayerId.Fields);
			AddToBoard(map, LayerId.Items);
			AddToBoard(map, LayerId.Covers);
			AddToBoard(map, LayerId.Tutorial);

			var animate = !board.IsInvisible(index);

			initBoardItemStack.Dispatch(index, map, animate);
		}

		/// <summary>
		/// The same new entity goes into both the map and the board slot, so listeners of the
		/// signal receive exactly the entities now on the board.
		/// </summary>
		private void AddToBoard(IDictionary<LayerId, Entity> map, LayerId layer){
			var entity = repo.CreateEntity();
			map[layer] = entity;

			board.SetItemAt(layer, entity, index);
		}

    }
}
