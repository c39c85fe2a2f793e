using System.Collections.Generic;
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Gives every piece the level left a random colour ("?") one of the round's colours. The gems
	/// of the items layer are coloured together, so that none of them starts a combo and at least
	/// one swap makes a match, as far as that is found within the time limit for the initial
	/// colours.
	/// </summary>
	public class InitRandomColors : Command
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IDistributeColorContraints constraints { get; set; }

		[Inject]
		public DistributeColorsSignal distributeColors { get; set; }

		public override void Execute()
		{
			List<int> indices = new List<int>();
			foreach (int index in board.allIndices)
			{
				foreach (KeyValuePair<LayerId, Entity> pair in board.GetItemLayerMap(index))
				{
					Entity item = pair.Value;
					if (!item.HasComponent(CId.ItemColor) || item.GetComponent<ItemColor>(CId.ItemColor).id != ColorId.Random)
					{
						continue;
					}
					item.GetComponent<ItemColor>(CId.ItemColor).id = round.GetRandomColor();
					item.EnsureComponent(CId.UpdateViewColor);
					if (pair.Key == LayerId.Items)
					{
						indices.Add(index);
					}
				}
			}

			if (indices.Count == 0)
			{
				return;
			}

			constraints.RefreshCach();
			DistributeColors.ValueObject valueObject = new DistributeColors.ValueObject()
			{
				indices = indices,
				timeLimitMS = settings.smartRefill.initColorsTimeLimitMS
			};
			valueObject.constraints.Add(constraints.NoCombo);
			valueObject.constraints.Add(constraints.SingleMatch);
			distributeColors.Dispatch(new ReturnValue<bool>(), valueObject);
		}
	}
}
