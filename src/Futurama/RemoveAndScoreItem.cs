using strange.extensions.command.impl;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Takes an item off the board and scores it: its score value counts at its cell, it counts as
	/// collected (by type, and by colour for coloured objective items), and an objective item is
	/// announced for its fly-up. In a boss battle it counts for the player whose turn it is: its
	/// attack value hurts the opponent, and its colour is ticked off the player's colour combo. A
	/// key unlocks its chest. The cell keeps a placeholder: an empty
	/// item on the items layer, a plain field on the fields layer, a None item elsewhere. An item
	/// that activates on its death is set off. The item's counter in IItemCounter is the caller's
	/// to update. The removed entity stays in the cache until the Cleanup phase destroys it.
	/// </summary>
	public class RemoveAndScoreItem : Command
	{
		/// <summary>
		/// removeView: the item's view plays its dissolve; without it the caller animates the view.
		/// spawnItem: an item that spawns something on removal (a question gem) does so, unless it
		/// was kept from spawning.
		/// </summary>
		public class Options
		{
			public bool removeView;
			public bool spawnItem;
		}

		[Inject]
		public Entity item { get; set;}

		[Inject]
		public Options options { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IEntityCache entityCache { get; set;}

		[Inject]
		public IItemFactory itemFactory { get; set;}

		[Inject]
		public IScore score { get; set;}

		[Inject]
		public IColors colors { get; set;}

		[Inject]
		public IObjectives objectives { get; set;}

		[Inject]
		public IRoundStats roundStats { get; set;}

		[Inject]
		public CreateObjectiveScoredSignal createObjectiveScored { get; set;}

		[Inject]
		public ObjectiveItemScoredSignal objectiveItemScored { get; set;}

		[Inject]
		public AnimateDissolveItemSignal animateDissolveItem { get; set;}

		[Inject]
		public SpawnItemSignal spawnItem { get; set;}

		[Inject]
		public UnlockChestSignal unlockChest { get; set;}

		[Inject]
		public IBossBattle bossBattle { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public UpdateBossBattleUISignal updateBossBattleUI { get; set;}

		public override void Execute()
		{
			var position = item.GetComponent<BoardPosition>(CId.BoardPosition);
			int index = position.index;
			LayerId layerId = position.layerId;

			if(item.HasComponent(CId.ScoringValue))
			{
				score.AddScore(item.GetComponent<ScoringValue>(CId.ScoringValue).amount, index, GetScoreColor(), 0f);
			}

			Collect();

			if(bossBattle.players != null)
			{
				Attack();
			}

			if(item.HasComponent(CId.Unlocking) && item.HasComponent(CId.ItemColor))
			{
				unlockChest.Dispatch(item.GetComponent<ItemColor>(CId.ItemColor).id, index, 0f);
			}

			Entity placeholder = null;
			if(board.GetItemAt(layerId, index) == item)
			{
				placeholder = entityCache.CreateEntity();
				switch(layerId)
				{
				case LayerId.Items:
					itemFactory.InitEmptyItem(placeholder, index, layerId);
					break;
				case LayerId.Fields:
					itemFactory.InitNormalField(placeholder, index);
					break;
				default:
					itemFactory.InitNoneItem(placeholder, index, layerId);
					break;
				}
				board.SetItemAt(layerId, placeholder, index);
			}

			if(item.HasComponent(CId.ActivateOnDeath))
			{
				var activated = item.EnsureComponent<Activated>(CId.Activated);
				activated.fromIndex = index;
				activated.color = ColorId.None;
			}

			if(options.spawnItem && placeholder != null && layerId == LayerId.Items
				&& item.HasComponent(CId.SpawnItem) && !item.HasComponent(CId.PreventItemSpawning))
			{
				spawnItem.Dispatch(index, placeholder);
			}
			item.PreventComponent(CId.PreventItemSpawning);

			if(options.removeView)
			{
				animateDissolveItem.Dispatch(item);
			}
		}

		private void Collect()
		{
			var type = item.GetComponent<ItemType>(CId.ItemType).id;
			roundStats.AddCollectedItems(type);
			if(objectives.IsObjective(type))
			{
				AnnounceObjective(ObjectiveScored.Type.Item);
			}

			if(item.HasComponent(CId.ColorObjective) && item.HasComponent(CId.ItemColor))
			{
				var color = item.GetComponent<ItemColor>(CId.ItemColor).id;
				roundStats.AddCollectedColors(color);
				if(objectives.IsObjective(color))
				{
					AnnounceObjective(ObjectiveScored.Type.Color);
				}
			}

			// Kept from flying up once only.
			item.PreventComponent(CId.PreventFlyUpOnce);
		}

		/// <summary>
		/// An attack drone flies over to the opponent, the next colour of the combo to the player's
		/// combo; the combo's colours are collected in their order. The combo is ready once all
		/// are collected; HandleEndOfMove then lets it hit the opponent, and the next colour
		/// collected starts a new one.
		/// </summary>
		private void Attack()
		{
			var playerType = round.currentPlayerType;
			var player = bossBattle.players[playerType];
			var opponent = bossBattle.players[playerType == PlayerTypeId.Boss ? PlayerTypeId.User : PlayerTypeId.Boss];

			if(item.HasComponent(CId.AttackValue))
			{
				opponent.damage += item.GetComponent<AttackValue>(CId.AttackValue).amount;
				if(item.GetComponent<ItemType>(CId.ItemType).id == ItemTypeId.AttackDrone)
				{
					AnnounceToBossBattle(ObjectiveScored.Type.Damage);
				}
			}

			if(item.HasComponent(CId.ItemColor))
			{
				if(player.colorCombo.Count == 0 && !player.colorComboActivate)
				{
					player.colorCombo.AddRange(bossBattle.colorCombo);
				}
				var color = item.GetComponent<ItemColor>(CId.ItemColor).id;
				if(player.colorCombo.Count > 0 && player.colorCombo[0] == color)
				{
					player.colorCombo.RemoveAt(0);
					player.colorComboActivate = player.colorCombo.Count == 0;
					AnnounceToBossBattle(ObjectiveScored.Type.Color);
				}
			}
		}

		private void AnnounceToBossBattle(ObjectiveScored.Type type)
		{
			var objectiveScored = new ReturnValue<ObjectiveScored>();
			createObjectiveScored.Dispatch(type, item, objectiveScored);
			if(objectiveScored.value != null)
			{
				updateBossBattleUI.Dispatch(objectiveScored.value);
			}
		}

		private void AnnounceObjective(ObjectiveScored.Type type)
		{
			var objectiveScored = new ReturnValue<ObjectiveScored>();
			createObjectiveScored.Dispatch(type, item, objectiveScored);
			if(objectiveScored.value != null)
			{
				objectiveItemScored.Dispatch(objectiveScored.value);
			}
		}

		/// <summary>
		/// The item's score colour, else its own colour, else white.
		/// </summary>
		private Color GetScoreColor()
		{
			if(item.HasComponent(CId.ScoreColor))
			{
				return item.GetComponent<ScoreColor>(CId.ScoreColor).color;
			}
			if(item.HasComponent(CId.ItemColor))
			{
				var id = item.GetComponent<ItemColor>(CId.ItemColor).id;
				if(id < ColorId.None)
				{
					return colors.GetColor(id);
				}
			}
			return Color.white;
		}
	}
}
