/*
 * Builds an ObjectiveScored record for one scored item and hands it back through the injected
 * return value. It reads the item's board cell as a screen position, its type, colour, hitpoints
 * and view, and takes the fly-up timing from the current progressive settings. Progress is then
 * filled in by objective kind: a colour objective uses the first colour condition that lists the
 * item's colour, and any other kind looks up the target for the item's type.
 */
using strange.extensions.command.impl;
using Entitas;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Describes a scored objective item for the HUD's fly-up: where it starts, what it is, how many
	/// of its objective are collected of how many, and how the fly-up runs. An item kept from flying
	/// up once does not fly.
	/// </summary>
	public class CreateObjectiveScored : Command
	{
		[Inject]
		public ObjectiveScored.Type type { get; set;}

		[Inject]
		public Entity item { get; set;}

		[Inject]
		public ReturnValue<ObjectiveScored> objectiveScored { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IObjectives objectives { get; set;}

		[Inject]
		public IRoundStats roundStats { get; set;}

		[Inject]
		public ISettings settings { get; set;}

		public override void Execute()
		{
			int index = item.GetComponent<BoardPosition>(CId.BoardPosition).index;
			var position = board.GetScreenPos(index);
			var itemType = item.GetComponent<ItemType>(CId.ItemType).id;
			var color = item.HasComponent(CId.ItemColor) ? item.GetComponent<ItemColor>(CId.ItemColor).id : ColorId.None;
			var progressive = settings.progressive.current;

			var scored = new ObjectiveScored()
			{
				objectiveType = type,
				startPosition = new Vector2<float>() { x = position.x, y = position.y },
				itemType = itemType,
				color = color,
				itemView = GetView(),
				hitpoints = item.HasComponent(CId.Hitpoints) ? item.GetComponent<Hitpoints>(CId.Hitpoints).amount : 0,
				delay = 0f,
				flyUp = !item.HasComponent(CId.PreventFlyUpOnce),
				objectiveFlyUpDuration = progressive.objectiveFlyUpDuration,
				objectiveFlyUpOffset = progressive.objectiveFlyUpOffset
			};

			// If no colour condition lists the item's colour, collected and target are left unset
			// here.
			if(type == ObjectiveScored.Type.Color)
			{
				foreach(var condition in objectives.colorWinningConditions)
				{
					if(condition.colors.Contains(color))
					{
						scored.collected = roundStats.GetAmountCollected(condition.colors);
						scored.target = condition.amount;
						break;
					}
				}
			}
			else
			{
				int target;
				// TryGetValue leaves target at 0 when the item type has no winning condition,
				// while collected is still read.
				objectives.typeWinningConditions.TryGetValue(itemType, out target);
				scored.collected = roundStats.GetAmountCollected(itemType);
				scored.target = target;
			}

			objectiveScored.value = scored;
		}

		private IComponentView GetView()
		{
			// A missing ViewComponent and a null one both yield a null view.
			if(!item.HasComponent(CId.ViewComponent))
			{
				return null;
			}
			var viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
			return viewComponent == null ? null : viewComponent.view;
		}
	}
}
