/*
 * Builds board items by configuring an Entitas entity it is handed: each public Init method wipes
 * the entity through Reset, then attaches an item type, a board position on one layer, usually a
 * screen position, a set of flag components, serialization codes and a view prefab. The Init
 * methods share state through _item and _index, which each one assigns before calling the
 * protected helpers, because those helpers read the two properties instead of taking parameters.
 * InitCover, InitField and InitTutorial turn a one-character level code into the matching Init
 * call. When level data is requested, hitpoints, colors, options and directions are read from the
 * injected level for the cell of the board index, shifted by the board's scroll offset. Some items
 * are also registered with the injected item counter, and several queue item events that carry
 * start-up values to their view.
 */
using System;
using System.Collections.Generic;
using Entitas;
using strange.extensions.injector;
using UnityEngine;
using Alsanor.Utils;
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Holds only one target entity at a time in _item and _index, so each Init call must finish
	/// before the next one starts. Nested calls such as InitConveyorBlocker calling InitBlockingGem
	/// work because the inner call assigns the same entity and index before the outer one
	/// continues.
	/// </summary>
	public class ItemFactory : IItemFactory
	{
		/// <summary>
		/// The StrangeIoC injector fills these [Inject] properties. Every Init method reaches at
		/// least hint through Reset, and most also use board, level, settings or colors, so
		/// injection must be complete before the first Init call.
		/// </summary>
		[Inject]
		public IBoard board
		{
			get;
			set;
		}

		[Inject]
		public ILevel level
		{
			get;
			set;
		}

		[Inject]
		public ISettings settings
		{
			get;
			set;
		}

		[Inject]
		public ILayerMap layerMap
		{
			get;
			set;
		}

		[Inject]
		public IColors colors
		{
			get;
			set;
		}

		[Inject]
		public IItemCounter itemCounter
		{
			get;
			set;
		}

		/// <summary>
		/// Reset removes an entity from hint.hintedItems before clearing it, so an entity that is
		/// rebuilt as a different item does not stay in the hinted set.
		/// </summary>
		[Inject]
		public IHint hint
		{
			get;
			set;
		}

		/// <summary>
		/// The entity currently being built. Each public Init method assigns it first, and every
		/// protected helper, Reset() included, works on it.
		/// </summary>
		private Entity _item
		{
			get;
			set;
		}

		/// <summary>
		/// Board index of the current item. AddBoardPosition stores it, while AddScreenPosition and
		/// the level readers turn it into grid coordinates. InitBoostItem does not assign it, so
		/// after that call it still holds the previous item's index.
		/// </summary>
		private int _index
		{
			get;
			set;
		}

		/// <summary>
		/// Static blocker on the items layer, serialized as "+". It gets no hitpoints and no view
		/// prefab, and it carries Invisible together with the blocking and slippery flags.
		/// </summary>
		public void InitBlockingGem(Entity item, int index)
		{
			_item = item;
			_index = index;
			// Reset must come after _item is assigned, because it clears whatever entity _item
			// holds. Every helper after it then adds components to an entity that has none.
			Reset();
			AddItemType(ItemTypeId.Blocking);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddSerialization("types", "+");
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.Slippery);
			item.AddComponent(CId.Invisible);
			item.AddComponent(CId.ClimberLoseCondition);
			item.AddComponent(CId.UselessForHailstorm);
			item.AddComponent(CId.PreventNibblonianMove);
		}

		/// <summary>
		/// Runs the full blocking-gem setup first and then changes it. The item type is assigned
		/// again through EnsureComponent, PreventComponent is called for ViewComponent and
		/// AddItemView, and the conveyor-blocker prefab is attached through AddItemView.
		/// </summary>
		public void InitConveyorBlocker(Entity item, int index)
		{
			InitBlockingGem(item, index);
			AddItemType(ItemTypeId.ConveyorBlocker);
			item.PreventComponent(CId.ViewComponent);
			item.PreventComponent(CId.AddItemView);
			AddItemView("Prefabs/Game/Items/ConveyorBlockerPrefab");
		}

		/// <summary>
		/// Same components as InitSpawningField, except that it adds DroppableSpawning and leaves
		/// out UselessForHailstorm. Both sit on the fields layer and serialize as "A". InitField
		/// reaches this method for the code "N".
		/// </summary>
		public void InitDroppableSpawningField(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Spawning);
			AddBoardPosition(LayerId.Fields);
			AddScreenPosition();
			AddSerialization("types", "A");
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.Slippery);
			item.AddComponent(CId.Spawning);
			item.AddComponent(CId.ClimberLoseCondition);
			item.AddComponent(CId.DroppableSpawning);
			item.AddComponent(CId.Invisible);
			item.AddComponent(CId.PreventNibblonianMove);
		}

		/// <summary>
		/// Differs from InitBlockingGem only in using Glue where InitBlockingGem uses Slippery.
		/// </summary>
		public void InitGlue(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Glue);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddSerialization("types", "+");
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.Glue);
			item.AddComponent(CId.Invisible);
			item.AddComponent(CId.ClimberLoseCondition);
			item.AddComponent(CId.UselessForHailstorm);
			item.AddComponent(CId.PreventNibblonianMove);
		}

		/// <summary>
		/// Unlike InitBlockingGem, it has no Invisible flag, adds BlockShootingAndExplosions and
		/// gets the iron blocker prefab as its view.
		/// </summary>
		public void InitIronBlockingGem(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Blocking);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddSerialization("types", "+");
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.Slippery);
			item.AddComponent(CId.ClimberLoseCondition);
			item.AddComponent(CId.BlockShootingAndExplosions);
			item.AddComponent(CId.UselessForHailstorm);
			item.AddComponent(CId.PreventNibblonianMove);
			AddItemView("Prefabs/Game/Items/IronBlockerPrefab");
		}

		/// <summary>
		/// Spawning cell on the fields layer, serialized as "A". It is invisible and has no view,
		/// and InitField builds it for the code "A".
		/// </summary>
		public void InitSpawningField(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Spawning);
			AddBoardPosition(LayerId.Fields);
			AddScreenPosition();
			AddSerialization("types", "A");
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.Slippery);
			item.AddComponent(CId.Spawning);
			item.AddComponent(CId.ClimberLoseCondition);
			item.AddComponent(CId.Invisible);
			item.AddComponent(CId.UselessForHailstorm);
			item.AddComponent(CId.PreventNibblonianMove);
		}

		/// <summary>
		/// Serialized as "-". InitInvisibleWindowGem differs by using "_", leaving out
		/// PreventNibblonianMove and attaching no view.
		/// </summary>
		public void InitWindowGem(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Window);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddSerialization("types", "-");
			item.AddComponent(CId.Window);
			item.AddComponent(CId.Invisible);
			item.AddComponent(CId.UselessForHailstorm);
			item.AddComponent(CId.PreventNibblonianMove);
			AddItemView("Prefabs/Game/Items/WindowPrefab");
		}

		public void InitInvisibleWindowGem(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Window);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddSerialization("types", "_");
			item.AddComponent(CId.Window);
			item.AddComponent(CId.Invisible);
			item.AddComponent(CId.UselessForHailstorm);
		}

		/// <summary>
		/// The color is fixed to ColorId.Attack, and the attack value comes from
		/// settings.attackDronesAttackValue rather than from a parameter. Its score uses
		/// scoreObjectiveLayer, not scoreItem. It is registered with itemCounter under the enum
		/// name "AttackDrone".
		/// </summary>
		public void InitAttackDrone(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.AttackDrone);
			AddScoreValue(settings.scoreObjectiveLayer);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddHitpoints(1);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.AlternativeHailstormTarget);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.EatableByNibblonian);
			item.AddComponent(CId.Infectable);
			item.AddComponent(CId.TargetableBySpider);
			item.AddComponent(CId.TargetableByCompanion);
			item.AddComponent(CId.FlyOffScreenOnLevelFinished);
			item.AddComponent(CId.ColorSolvingTarget);
			item.AddComponent(CId.PreventColorChanging);
			item.AddComponent(CId.ShotgunCompanionTarget);
			item.AddComponent(CId.ConverterMaterial);
			item.AddComponent<ItemColor>(CId.ItemColor).id = ColorId.Attack;
			AttackValue attackValue = item.AddComponent<AttackValue>(CId.AttackValue);
			attackValue.amount = settings.attackDronesAttackValue;
			AddScoreColor(FuturamaColor.ORANGE);
			AddSerialization("types", "A");
			AddItemView("Prefabs/Game/Items/AttackDronePrefab");
			itemCounter.AddItem(ItemTypeId.AttackDrone.ToString());
		}

		/// <summary>
		/// A hit reloads ToActivateOnceOnHit before the item is handled, and a swap reloads
		/// ToRotate, so both triggers are re-armed after use. The start direction is read from the
		/// items layer's options for this cell. The isRotating argument sets both
		/// Rotating.isRotating and the color event.
		/// </summary>
		public void InitCannon(Entity item, int index, bool isRotating)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Cannon);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.CannonShooting);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.ActivateOnceOnHit);
			item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.BlockShootingAndExplosions);
			item.AddComponent(CId.FlyOffScreenOnLevelFinished);
			Reloadable reloadable = item.AddComponent<Reloadable>(CId.ReloadingBeforeHandleItem);
			reloadable.componentIdsToReload = new int[1] { CId.ToActivateOnceOnHit };
			Rotating rotating = item.AddComponent<Rotating>(CId.Rotating);
			item.AddComponent(CId.ToRotate);
			Reloadable reloadable2 = item.AddComponent<Reloadable>(CId.ReloadingAfterSwap);
			reloadable2.componentIdsToReload = new int[1] { CId.ToRotate };
			string stringFromLevel = GetStringFromLevel(LayerId.Items, "options", _index);
			// TryParse writes 0 into rotating.direction when it fails, so the fallback overwrites
			// it with 1. An option of "?" or empty text gives direction 1, and "3" gives 3.
			if (!int.TryParse(stringFromLevel, out rotating.direction))
			{
				rotating.direction = 1;
			}
			rotating.isRotating = isRotating;
			AddSerialization("types", "C");
			AddItemView("Prefabs/Game/Items/CannonPrefab");
			// Queues two events for the view. The first is Rotate with the resolved direction. The
			// second is UpdateColor, whose color option is 1 when isRotating is true and 0 when it
			// is false.
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event event2 = new ItemEvents.Event
			{
				id = ItemEventId.Rotate
			};
			event2.options["direction"] = rotating.direction;
			itemEvents.events.Add(event2);
			ItemEvents.Event event3 = new ItemEvents.Event
			{
				id = ItemEventId.UpdateColor
			};
			event3.options["color"] = ((!isRotating) ? 0 : 1);
			itemEvents.events.Add(event3);
		}

		/// <summary>
		/// Colored, swappable gem that shoots and rotates. Only a swap re-arms its rotation, and
		/// DissolveAfterActivation is added as well. It is registered with itemCounter under
		/// "CannonGem".
		/// </summary>
		public void InitCannonGem(Entity item, int index, ColorId colorId, int direction)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.CannonGem);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddHitpoints(1);
			AddScoreValue(settings.scoreItem);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.CannonShooting);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.ActivateOnceOnHit);
			item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.EatableByNibblonian);
			item.AddComponent(CId.Infectable);
			item.AddComponent(CId.FlyOffScreenOnLevelFinished);
			item.AddComponent(CId.TargetableByCompanion);
			item.AddComponent(CId.DissolveAfterActivation);
			item.AddComponent(CId.ColorSolvingTarget);
			item.AddComponent(CId.ShotgunCompanionTarget);
			item.AddComponent(CId.ConverterMaterial);
			item.AddComponent(CId.ColorObjective);
			item.AddComponent(CId.PreventBounce);
			Rotating rotating = item.AddComponent<Rotating>(CId.Rotating);
			// The direction argument is kept only when it is below 6. For example, 4 stays 4,
			// while 6 or 7 is replaced by SeededRandom.NextInt(6). A negative value also passes
			// the check unchanged.
			rotating.direction = ((direction < 6) ? direction : SeededRandom.NextInt(6));
			rotating.isRotating = true;
			item.AddComponent(CId.ToRotate);
			Reloadable reloadable = item.AddComponent<Reloadable>(CId.ReloadingAfterSwap);
			reloadable.componentIdsToReload = new int[1] { CId.ToRotate };
			item.AddComponent<ItemColor>(CId.ItemColor).id = colorId;
			AddSerialization("types", "g");
			// The "colors" serialization stores the code that colors.GetColorCode gives for
			// colorId, next to the type code "g".
			AddSerialization("colors", colors.GetColorCode(colorId));
			item.AddComponent(CId.UpdateViewColor);
			AddItemView("Prefabs/Game/Items/CannonGemPrefab");
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event event2 = new ItemEvents.Event
			{
				id = ItemEventId.Rotate
			};
			event2.options["direction"] = rotating.direction;
			itemEvents.events.Add(event2);
			itemCounter.AddItem(ItemTypeId.CannonGem.ToString());
		}

		/// <summary>
		/// Injected round state. In this class only InitBomb reads it, to get the bomb's explosion
		/// amount.
		/// </summary>
		[Inject]
		public IRound round
		{
			get;
			set;
		}

		/// <summary>
		/// Colored item that climbs, charges and blocks. It is swappable but gets no Movable flag.
		/// It is registered with itemCounter under "Climber".
		/// </summary>
		public void InitClimber(Entity item, int index, ColorId colorId)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Climber);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddHitpoints(1);
			AddScoreValue(settings.scoreItem);
			item.AddComponent(CId.Climbing);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Charging);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.EatableByNibblonian);
			item.AddComponent(CId.FlyOffScreenOnLevelFinished);
			item.AddComponent(CId.TargetableByCompanion);
			item.AddComponent(CId.PreventMagnetActivation);
			item.AddComponent(CId.ColorSolvingTarget);
			item.AddComponent(CId.ShotgunCompanionTarget);
			item.AddComponent(CId.ColorObjective);
			item.AddComponent<ItemColor>(CId.ItemColor).id = colorId;
			AddSerialization("types", "c");
			AddSerialization("colors", colors.GetColorCode(colorId));
			item.AddComponent(CId.UpdateViewColor);
			AddItemView("Prefabs/Game/Items/ClimberPrefab");
			itemCounter.AddItem(ItemTypeId.Climber.ToString());
		}

		/// <summary>
		/// Sets no item type and no serialization, only a position, Dissolvable and a view.
		/// </summary>
		public void InitCompanionColorCollect(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			item.AddComponent(CId.Dissolvable);
			AddItemView("Prefabs/Game/Items/CompanionColorCollectPrefab");
		}

		/// <summary>
		/// Single explosion of radius 1 that destroys all layers. It uses ItemTypeId.TintSplash and
		/// the same Exploding values as InitInkSplash, and the two differ only in their prefab.
		/// Exploding is added before the item type, which works because Reset has already cleared
		/// the entity.
		/// </summary>
		public void InitBlackHole(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			Exploding exploding = _item.AddComponent<Exploding>(CId.Exploding);
			exploding.radius = 1;
			exploding.amount = 1;
			exploding.destroyAllLayers = true;
			_item.AddComponent(CId.Dissolvable);
			AddItemType(ItemTypeId.TintSplash);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddItemView("Prefabs/Game/Items/BlackHolePrefab");
		}

		public void InitInkSplash(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			Exploding exploding = _item.AddComponent<Exploding>(CId.Exploding);
			exploding.radius = 1;
			exploding.amount = 1;
			exploding.destroyAllLayers = true;
			_item.AddComponent(CId.Dissolvable);
			AddItemType(ItemTypeId.TintSplash);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddItemView("Prefabs/Game/Items/InkSplashPrefab");
		}

		/// <summary>
		/// A swap reloads ToMoveNibblonian, so the move marker is re-armed after every swap. No
		/// hitpoints or serialization are set.
		/// </summary>
		public void InitNibblonian(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Nibblonian);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.ToMoveNibblonian);
			item.AddComponent(CId.PreventSpawningClimber);
			Reloadable reloadable = item.AddComponent<Reloadable>(CId.ReloadingAfterSwap);
			reloadable.componentIdsToReload = new int[1] { CId.ToMoveNibblonian };
			AddItemView("Prefabs/Game/Items/NibblonianPrefab");
		}

		/// <summary>
		/// Sets item type RustySphereboom with a dissolvable flag and a view, and no serialization.
		/// </summary>
		public void InitShotgun(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			_item.AddComponent(CId.Dissolvable);
			AddItemType(ItemTypeId.RustySphereboom);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddItemView("Prefabs/Game/Items/RustySphereboom");
		}

		/// <summary>
		/// Only a type, a position and a view. Any snake behavior has to come from code outside
		/// this factory.
		/// </summary>
		public void InitSnake(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Snake);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddItemView("Prefabs/Game/Items/SnakePrefab");
		}

		/// <summary>
		/// Cage on the covers layer. When initFromLevelData is true, the hitpoints and options
		/// arguments are ignored and replaced by the level values for this index. Otherwise the
		/// given hitpoints are used, and options stays as passed, empty by default.
		/// </summary>
		public void InitCagedCover(Entity item, int index, bool initFromLevelData, int hitpoints = 1, string options = "")
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Caged);
			AddBoardPosition(LayerId.Covers);
			AddScreenPosition();
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.SwapBlocking);
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.AlternativeHailstormTarget);
			item.AddComponent(CId.PreventCompanionTargeting);
			item.AddComponent(CId.PreventRainSpawning);
			item.AddComponent(CId.PreventAutoMerging);
			item.AddComponent(CId.PreventClimbing);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.EatableByNibblonian);
			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Covers);
				options = GetStringFromLevel(LayerId.Covers, "options", index);
			}
			else
			{
				AddHitpoints(hitpoints);
			}
			// The option "~" turns the cage into a spider cage. It adds Spider, ActivateOnDeath
			// and a radius-1 single Exploding, makes a swap reload ToMoveSpider, and queues a
			// CreateSpider event.
			if (options == "~")
			{
				item.AddComponent(CId.Spider);
				item.AddComponent(CId.ActivateOnDeath);
				Reloadable reloadable = item.AddComponent<Reloadable>(CId.ReloadingAfterSwap);
				reloadable.componentIdsToReload = new int[1] { CId.ToMoveSpider };
				Exploding exploding = item.AddComponent<Exploding>(CId.Exploding);
				exploding.amount = 1;
				exploding.radius = 1;
				// ItemEvents is added directly here. InitializeHitpointsView then appends its
				// HitpointsChanged event through EnsureComponent, after CreateSpider.
				ItemEvents itemEvents = item.AddComponent<ItemEvents>(CId.ItemEvents);
				ItemEvents.Event event2 = new ItemEvents.Event
				{
					id = ItemEventId.CreateSpider
				};
				itemEvents.events.Add(event2);
			}
			AddSerialization("types", "#");
			// Serializes and displays the resolved hitpoints, whether they came from the level or
			// from the argument. A value of 3 is stored as the text "3".
			AddSerialization("hitpoints", hitpoints.ToString());
			InitializeHitpointsView(hitpoints);
			AddItemView("Prefabs/Game/Items/CagedItemPrefab");
			// The sound is attached through a PlaySoundAtLayerHit component, so it is linked to a
			// layer hit rather than played now.
			AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveCage);
		}

		/// <summary>
		/// Cover with Unhittable and Unlockable plus many Prevent flags. With level data, both the
		/// hitpoints and the color come from the covers layer. Otherwise colorId keeps its
		/// argument, which defaults to ColorId.Random.
		/// </summary>
		public void InitChestCover(Entity item, int index, bool initFromLevelData, int hitpoints = 1, ColorId colorId = ColorId.Random)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Chest);
			AddBoardPosition(LayerId.Covers);
			AddScreenPosition();
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.SwapBlocking);
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.AlternativeHailstormTarget);
			item.AddComponent(CId.PreventCompanionTargeting);
			item.AddComponent(CId.PreventRainSpawning);
			item.AddComponent(CId.PreventColorSolving);
			item.AddComponent(CId.MatchBlocking);
			item.AddComponent(CId.PreventRotation);
			item.AddComponent(CId.Unlockable);
			item.AddComponent(CId.Unhittable);
			item.AddComponent(CId.PreventViralSpread);
			item.AddComponent(CId.PreventClimbing);
			item.AddComponent(CId.PreventNibblonianMove);
			item.AddComponent(CId.PreventNeighborHit);
			item.AddComponent(CId.PreventAutoMerging);
			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Covers);
				// GetColorIdFromLevel treats "?" as ColorId.Random and looks up any other code as
				// "Color" plus the code.
				colorId = GetColorIdFromLevel(LayerId.Covers, index);
			}
			else
			{
				AddHitpoints(hitpoints);
			}
			item.AddComponent<ItemColor>(CId.ItemColor).id = colorId;
			item.AddComponent(CId.UpdateViewColor);
			AddSerialization("types", "C");
			AddSerialization("hitpoints", hitpoints.ToString());
			InitializeHitpointsView(hitpoints);
			AddItemView("Prefabs/Game/Items/ChestPrefab");
		}

		/// <summary>
		/// Fixed at 1 hitpoint with no level lookup. NeighborHitting lets it hit around itself, and
		/// it is serialized as "M".
		/// </summary>
		public void InitMagnetCover(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Magnet);
			AddBoardPosition(LayerId.Covers);
			AddScreenPosition();
			item.AddComponent(CId.Magnet);
			item.AddComponent(CId.NeighborHitting);
			item.AddComponent(CId.PreventCompanionTargeting);
			AddHitpoints(1);
			AddSerialization("types", "M");
			AddItemView("Prefabs/Game/Items/MagnetCoverItemPrefab");
		}

		/// <summary>
		/// Cover serialized as "m" that a neighbor can hit. When initFromLevelData is true, its
		/// hitpoints come from the covers layer.
		/// </summary>
		public void InitMarmaladeCover(Entity item, int index, bool initFromLevelData, int hitpoints = 1, string options = "")
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Marmalade);
			AddBoardPosition(LayerId.Covers);
			AddScreenPosition();
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.SwapBlocking);
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.AlternativeHailstormTarget);
			item.AddComponent(CId.PreventCompanionTargeting);
			item.AddComponent(CId.PreventRainSpawning);
			item.AddComponent(CId.PreventColorSolving);
			item.AddComponent(CId.HittableByNeighbor);
			item.AddComponent(CId.MatchBlocking);
			item.AddComponent(CId.PreventRotation);
			item.AddComponent(CId.PreventAutoMerging);
			item.AddComponent(CId.PreventViralSpread);
			item.AddComponent(CId.PreventClimbing);
			item.AddComponent(CId.EatableByNibblonian);
			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Covers);
				options = GetStringFromLevel(LayerId.Covers, "options", index);
			}
			else
			{
				AddHitpoints(hitpoints);
			}
			AddSerialization("types", "m");
			AddSerialization("hitpoints", hitpoints.ToString());
			InitializeHitpointsView(hitpoints);
			AddItemView("Prefabs/Game/Items/MarmaladePrefab");
		}

		/// <summary>
		/// The serialization and the ClimberSpawning flag are set before the position. Order does
		/// not matter here because each helper adds a separate component. No view is attached.
		/// </summary>
		public void InitSpawnClimberCover(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.SpawnClimberField);
			AddSerialization("types", "S");
			item.AddComponent(CId.ClimberSpawning);
			AddBoardPosition(LayerId.Covers);
			AddScreenPosition();
		}

		/// <summary>
		/// Visual effect item that has only a position and a view, with no type, flags or
		/// serialization.
		/// </summary>
		public void InitColumnBursterEffect(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddItemView("Prefabs/Game/Items/ColumnBursterEffectPrefab");
		}

		/// <summary>
		/// Field-layer item with hitpoints from the level or the argument. It shows a hitpoint view
		/// and plays its removal sound on a layer hit.
		/// </summary>
		public void InitBackgroundField(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.BackgroundField);
			AddBoardPosition(LayerId.Fields);
			AddScreenPosition();
			item.AddComponent(CId.Dissolvable);
			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Fields);
			}
			else
			{
				AddHitpoints(hitpoints);
			}
			InitializeHitpointsView(hitpoints);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.EatableByNibblonian);
			AddItemView("Prefabs/Game/Items/BackgroundFieldPrefab");
			AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveBackground);
		}

		/// <summary>
		/// The direction is stored on Conveying and repeated in a Rotate event for the view. When
		/// called from InitField, GetDirection supplies 7 whenever no level value applies.
		/// </summary>
		public void InitConveyor(Entity item, int index, int direction)
		{
			_item = item;
			_index = index;
			Reset();
			AddBoardPosition(LayerId.Fields);
			AddScreenPosition();
			Conveying component = item.AddComponent<Conveying>(CId.Conveying);
			component.direction = direction;
			AddItemType(ItemTypeId.ConveyorField);
			AddItemView("Prefabs/Game/Items/ConveyorField");
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event event2 = new ItemEvents.Event
			{
				id = ItemEventId.Rotate
			};
			event2.options["direction"] = direction;
			itemEvents.events.Add(event2);
		}

		/// <summary>
		/// Field with Creator, Borders and HittableByNeighbor. Hitpoints come from the fields layer
		/// or the argument, and it is serialized as "C".
		/// </summary>
		public void InitCreatorFields(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Creator);
			AddBoardPosition(LayerId.Fields);
			AddScreenPosition();
			item.AddComponent(CId.HittableByNeighbor);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.Creator);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.EatableByNibblonian);
			item.AddComponent(CId.Borders);
			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Fields);
			}
			else
			{
				AddHitpoints(hitpoints);
			}
			AddSerialization("types", "C");
			AddSerialization("hitpoints", hitpoints.ToString());
			InitializeHitpointsView(hitpoints);
			AddItemView("Prefabs/Game/Items/CreatorFieldPrefab");
			AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveCreator);
		}

		/// <summary>
		/// Invisible placeholder on the fields layer. It has no screen position, view or
		/// serialization.
		/// </summary>
		public void InitEmptyField(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			item.AddComponent(CId.Invisible);
			AddItemType(ItemTypeId.Empty);
			AddBoardPosition(LayerId.Fields);
		}

		/// <summary>
		/// Entrance field with Enter and Borders, serialized as "N". It uses the default background
		/// view.
		/// </summary>
		public void InitEnterField(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.EnterField);
			AddSerialization("types", "N");
			item.AddComponent(CId.Enter);
			item.AddComponent(CId.Borders);
			AddBoardPosition(LayerId.Fields);
			AddScreenPosition();
			AddItemView("Prefabs/Game/Items/DefaultBackgroundField");
		}

		/// <summary>
		/// Adds Exit and Borders with serialization "E", but sets no item type.
		/// </summary>
		public void InitExitField(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddSerialization("types", "E");
			item.AddComponent(CId.Exit);
			item.AddComponent(CId.Borders);
			AddBoardPosition(LayerId.Fields);
			AddScreenPosition();
			AddItemView("Prefabs/Game/Items/ExitField");
		}

		/// <summary>
		/// Plain field with only a position, Borders and the default background view. It sets no
		/// item type and no serialization.
		/// </summary>
		public void InitNormalField(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddBoardPosition(LayerId.Fields);
			AddScreenPosition();
			item.AddComponent(CId.Borders);
			AddItemView("Prefabs/Game/Items/DefaultBackgroundField");
		}

		/// <summary>
		/// Colored warp field. The color sets ItemColor for UpdateViewColor and is also serialized
		/// under "colors" as its code.
		/// </summary>
		public void InitWarpField(Entity item, int index, ColorId colorId)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.WarpField);
			AddBoardPosition(LayerId.Fields);
			AddScreenPosition();
			item.AddComponent<ItemColor>(CId.ItemColor).id = colorId;
			item.AddComponent(CId.UpdateViewColor);
			AddItemView("Prefabs/Game/Items/WarpFieldPrefab");
			item.AddComponent(CId.Warp);
			AddSerialization("types", "f");
			AddSerialization("colors", colors.GetColorCode(colorId));
		}

		/// <summary>
		/// Standard colored gem, serialized as "*" together with its color code. Its AttackValue
		/// comes from settings.normalDronesAttackValue. Unlike the question gem and the key, it is
		/// not registered with itemCounter.
		/// </summary>
		public void InitNormalGem(Entity item, int index, ColorId colorId)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Normal);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddHitpoints(1);
			AddScoreValue(settings.scoreItem);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Charging);
			item.AddComponent(CId.Magnetic);
			item.AddComponent(CId.TargetableBySpider);
			item.AddComponent(CId.TargetableByCompanion);
			item.AddComponent(CId.Infectable);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.EatableByNibblonian);
			item.AddComponent(CId.Reshuffleable);
			item.AddComponent(CId.FlyOffScreenOnLevelFinished);
			item.AddComponent(CId.ColorSolvingTarget);
			item.AddComponent(CId.ShotgunCompanionTarget);
			item.AddComponent(CId.ConverterMaterial);
			item.AddComponent(CId.ColorObjective);
			AttackValue attackValue = item.AddComponent<AttackValue>(CId.AttackValue);
			attackValue.amount = settings.normalDronesAttackValue;
			item.AddComponent<ItemColor>(CId.ItemColor).id = colorId;
			item.AddComponent(CId.UpdateViewColor);
			AddSerialization("types", "*");
			AddSerialization("colors", colors.GetColorCode(colorId));
			AddItemView("Prefabs/Game/Items/NormalGemPrefab");
		}

		/// <summary>
		/// Colored gem with SpawnItem, PreventSuperGemCreation and PreventRainSpawning. It is
		/// registered with itemCounter under "Question".
		/// </summary>
		public void InitQuestionGem(Entity item, int index, ColorId colorId)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Question);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddHitpoints(1);
			AddScoreValue(settings.scoreItem);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Charging);
			item.AddComponent(CId.Magnetic);
			item.AddComponent(CId.Infectable);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.SpawnItem);
			item.AddComponent(CId.PreventSuperGemCreation);
			item.AddComponent(CId.PreventRainSpawning);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.EatableByNibblonian);
			item.AddComponent(CId.FlyOffScreenOnLevelFinished);
			item.AddComponent(CId.TargetableByCompanion);
			item.AddComponent(CId.ColorSolvingTarget);
			item.AddComponent(CId.ShotgunCompanionTarget);
			item.AddComponent(CId.ConverterMaterial);
			item.AddComponent(CId.ColorObjective);
			item.AddComponent<ItemColor>(CId.ItemColor).id = colorId;
			item.AddComponent(CId.UpdateViewColor);
			AddItemView("Prefabs/Game/Items/QuestionPrefab");
			AddSerialization("types", "Q");
			AddSerialization("colors", colors.GetColorCode(colorId));
			itemCounter.AddItem(ItemTypeId.Question.ToString());
		}

		/// <summary>
		/// Does not assign _index. The two helpers it calls, Reset and AddItemView, do not read it.
		/// </summary>
		public void InitBoostItem(Entity item)
		{
			_item = item;
			Reset();
			AddItemView("Prefabs/Game/Boosts/BoostView");
		}

		/// <summary>
		/// Dispatches a covers-layer code. A code that matches no case does nothing at all, so the
		/// entity is neither reset nor changed. Cage, marmalade and chest get 1 hitpoint and their
		/// other defaults unless initFromLevelData reads values from the level.
		/// </summary>
		public void InitCover(Entity item, string type, int index, bool initFromLevelData)
		{
			switch (type)
			{
			case "#":
				InitCagedCover(item, index, initFromLevelData);
				break;
			case "-":
				// "-" puts a None item on the covers layer rather than leaving the cell without an
				// entity.
				InitNoneItem(item, index, LayerId.Covers);
				break;
			case "M":
				InitMagnetCover(item, index);
				break;
			case "p":
				InitPortalEntrance(item, index, initFromLevelData);
				break;
			case "P":
				InitPortalExit(item, index, initFromLevelData);
				break;
			case "S":
				InitSpawnClimberCover(item, index);
				break;
			case "m":
				InitMarmaladeCover(item, index, initFromLevelData);
				break;
			case "C":
				InitChestCover(item, index, initFromLevelData);
				break;
			}
		}

		/// <summary>
		/// Invisible placeholder that can go on any layer, serialized as "o". It still carries
		/// Magnetic, HitStopping, DestroyStopping, Climbable and ShotgunCompanionTarget.
		/// </summary>
		public void InitEmptyItem(Entity item, int index, LayerId layerId)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Empty);
			item.AddComponent(CId.Empty);
			item.AddComponent(CId.Magnetic);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.DestroyStopping);
			item.AddComponent(CId.Invisible);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.ShotgunCompanionTarget);
			AddBoardPosition(layerId);
			AddSerialization("types", "o");
		}

		/// <summary>
		/// Dispatches a fields-layer code, and an unlisted code does nothing. "&gt;" and "~" both
		/// build a conveyor. For "f" and the conveyor codes, the color or direction is resolved
		/// before the Init call, from the level only when initFromLevelData is true.
		/// </summary>
		public void InitField(Entity item, string type, int index, bool initFromLevelData)
		{
			switch (type)
			{
			case "-":
				InitEmptyField(item, index);
				break;
			case "O":
				InitNormalField(item, index);
				break;
			case "A":
				InitSpawningField(item, index);
				break;
			case "X":
				InitBackgroundField(item, index, initFromLevelData);
				break;
			case "C":
				InitCreatorFields(item, index, initFromLevelData);
				break;
			case "E":
				InitExitField(item, index);
				break;
			case "N":
				InitDroppableSpawningField(item, index);
				break;
			case "f":
				InitWarpField(item, index, GetColorId(index, initFromLevelData));
				break;
			case ">":
			case "~":
				InitConveyor(item, index, GetDirection(index, initFromLevelData));
				break;
			}
		}

		/// <summary>
		/// Returns ColorId.Random without level data or when the cell's value is "?". Any other
		/// value v is looked up as "Color" + v, so "2" becomes colors.GetColorId("Color2"). The
		/// layer key "fields" is fixed here instead of coming from layerMap, but the row is still
		/// shifted by scrollOffset.
		/// </summary>
		private ColorId GetColorId(int index, bool initFromLevelData)
		{
			ColorId result = ColorId.Random;
			if (initFromLevelData)
			{
				int gridX = board.GetGridX(index);
				int gridY = board.GetGridY(index);
				string fromLayer = level.GetFromLayer("fields", "colors", gridX, gridY + board.scrollOffset);
				bool flag = fromLayer == "?";
				result = (flag ? ColorId.Random : colors.GetColorId("Color" + fromLayer));
			}
			return result;
		}

		/// <summary>
		/// Returns 7 without level data or when the cell's options are "?". Any other value goes
		/// through int.Parse, so empty or non-numeric text throws instead of falling back.
		/// </summary>
		private int GetDirection(int index, bool initFromLevelData)
		{
			int result = 7;
			if (initFromLevelData)
			{
				int gridX = board.GetGridX(index);
				int gridY = board.GetGridY(index);
				string fromLayer = level.GetFromLayer("fields", "options", gridX, gridY + board.scrollOffset);
				bool flag = fromLayer == "?";
				result = (flag ? 7 : int.Parse(fromLayer));
			}
			return result;
		}

		/// <summary>
		/// Marks a cell on the given layer as holding nothing, with the None flag, the None type
		/// and a position, and no serialization.
		/// </summary>
		public void InitNoneItem(Entity item, int index, LayerId layerId)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.None);
			item.AddComponent(CId.None);
			AddBoardPosition(layerId);
		}

		/// <summary>
		/// Dispatches a tutorial-layer code. "O" builds a dimming cover, "X" an invisible blocker
		/// and "-" a None item, and any other code leaves the entity untouched.
		/// </summary>
		public void InitTutorial(Entity item, string type, int index)
		{
			switch (type)
			{
			case "O":
				InitTutorialCover(item, index);
				break;
			case "X":
				InitTutorialBlocker(item, index);
				break;
			case "-":
				InitNoneItem(item, index, LayerId.Tutorial);
				break;
			}
		}

		/// <summary>
		/// Assigns the type through EnsureComponent rather than AddComponent. InitConveyorBlocker
		/// relies on this call when it sets the type a second time.
		/// </summary>
		protected void AddItemType(ItemTypeId type)
		{
			_item.EnsureComponent<ItemType>(CId.ItemType).id = type;
		}

		protected void AddHitpoints(int amount)
		{
			Hitpoints hitpoints = _item.AddComponent<Hitpoints>(CId.Hitpoints);
			hitpoints.amount = amount;
		}

		/// <summary>
		/// Reads this layer's "hitpoints" entry for _index, attaches it and returns it, so the
		/// caller can serialize and display the same number. Convert.ToInt32 gives 0 for a null
		/// string and throws on non-numeric text.
		/// </summary>
		protected int AddHitpointsFromLevel(LayerId layerId)
		{
			int intFromLevel = GetIntFromLevel(layerId, "hitpoints", _index);
			AddHitpoints(intFromLevel);
			return intFromLevel;
		}

		/// <summary>
		/// Records the layer and _index. The Init methods pass the layer for the kind of item:
		/// Items, Covers, Fields or Tutorial.
		/// </summary>
		protected void AddBoardPosition(LayerId layerId)
		{
			BoardPosition boardPosition = _item.AddComponent<BoardPosition>(CId.BoardPosition);
			boardPosition.layerId = layerId;
			boardPosition.index = _index;
		}

		/// <summary>
		/// Turns _index into grid x and y through board. The screen y takes the column as well as
		/// the row, so a cell's vertical screen position depends on both. UpdateScreenPosition is
		/// added alongside the computed position.
		/// </summary>
		protected void AddScreenPosition()
		{
			ScreenPosition screenPosition = _item.AddComponent<ScreenPosition>(CId.ScreenPosition);
			screenPosition.x = board.GetScreenX(board.GetGridX(_index));
			screenPosition.y = board.GetScreenY(board.GetGridY(_index), board.GetGridX(_index));
			_item.AddComponent(CId.UpdateScreenPosition);
		}

		/// <summary>
		/// Fills the BoardItemLayer component, creating it if it is absent, and ensures the
		/// UpdateLayer flag. color may be left at its null default.
		/// </summary>
		protected void AddLayer(string spriteId, LayerId layerId, int cullingLayer = 0, Vector4<float> color = null)
		{
			BoardItemLayer boardItemLayer = _item.EnsureComponent<BoardItemLayer>(CId.BoardItemLayer);
			boardItemLayer.id = layerId;
			boardItemLayer.spriteId = spriteId;
			boardItemLayer.color = color;
			boardItemLayer.cullingLayer = cullingLayer;
			_item.EnsureComponent(CId.UpdateLayer);
		}

		/// <summary>
		/// The score is amount times factor, truncated toward zero by the int cast. For example,
		/// 100 × 1.5 gives 150, while 25 × 1.5 = 37.5 gives 37. The default factor of 1 leaves
		/// amount unchanged.
		/// </summary>
		protected void AddScoreValue(int amount, float factor = 1f)
		{
			ScoringValue scoringValue = _item.AddComponent<ScoringValue>(CId.ScoringValue);
			scoringValue.amount = (int)((float)amount * factor);
		}

		/// <summary>
		/// Writes into the item's Serialization data by key, so a later call with the same key
		/// replaces the earlier value. The keys used in this class are "types", "colors" and
		/// "hitpoints".
		/// </summary>
		protected void AddSerialization(string key, string value)
		{
			Serialization serialization = _item.EnsureComponent<Serialization>(CId.Serialization);
			serialization.data[key] = value;
		}

		/// <summary>
		/// Stores the prefab path and adds the AddItemView flag. Called with no argument, it uses
		/// the static board item prefab.
		/// </summary>
		protected void AddItemView(string prefabId = "Prefabs/Game/Items/StaticBoardItem")
		{
			ViewComponent viewComponent = _item.AddComponent<ViewComponent>(CId.ViewComponent);
			viewComponent.prefabId = prefabId;
			_item.AddComponent(CId.AddItemView);
		}

		/// <summary>
		/// Queues an Idle event. The bomb, bullet and rainbow variants call it after their flags
		/// are set.
		/// </summary>
		protected void RunIdleAnimation()
		{
			ItemEvents itemEvents = _item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event event2 = new ItemEvents.Event
			{
				id = ItemEventId.Idle
			};
			itemEvents.events.Add(event2);
		}

		/// <summary>
		/// Queues a HitpointsChanged event whose hitpoints and hitpointsStart are both the starting
		/// value. For example, a 3-hitpoint cage sends 3 and 3.
		/// </summary>
		protected void InitializeHitpointsView(int hitpoints)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("hitpoints", hitpoints);
			dictionary.Add("hitpointsStart", hitpoints);
			ItemEvents itemEvents = _item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			ItemEvents.Event event2 = new ItemEvents.Event
			{
				id = ItemEventId.HitpointsChanged,
				options = dictionary
			};
			itemEvents.events.Add(event2);
		}

		/// <summary>
		/// Maps the LayerId to the level's layer key through layerMap and turns the board index
		/// into grid x and y. It shifts y by board.scrollOffset, so board row 2 with a scrollOffset
		/// of 5 reads level row 7.
		/// </summary>
		protected string GetStringFromLevel(LayerId layerId, string typeId, int index)
		{
			string layerKey = layerMap.Get(layerId);
			int gridX = board.GetGridX(index);
			int gridY = board.GetGridY(index) + board.scrollOffset;
			return level.GetFromLayer(layerKey, typeId, gridX, gridY);
		}

		protected int GetIntFromLevel(LayerId layerId, string typeId, int index)
		{
			// Convert.ToInt32 turns a null string into 0 and throws FormatException on text that
			// is not a number.
			string stringFromLevel = GetStringFromLevel(layerId, typeId, index);
			return Convert.ToInt32(stringFromLevel);
		}

		/// <summary>
		/// Public form that works on any entity. The hint entry and the view are released before
		/// RemoveAllComponents, because the ViewComponent that holds the view reference is gone
		/// after that call.
		/// </summary>
		public void Reset(Entity item)
		{
			if (hint.hintedItems.Contains(item))
			{
				hint.hintedItems.Remove(item);
			}
			// An entity without a ViewComponent, or whose view is still null, skips the Remove
			// call.
			if (item.HasComponent(CId.ViewComponent))
			{
				ViewComponent component = item.GetComponent<ViewComponent>(CId.ViewComponent);
				if (component.view != null)
				{
					component.view.Remove();
				}
			}
			item.RemoveAllComponents();
		}

		/// <summary>
		/// Clears _item, so _item must already point at the entity being built.
		/// </summary>
		protected void Reset()
		{
			Reset(_item);
		}

		/// <summary>
		/// componentId chooses which trigger component carries the sound. This class uses
		/// PlaySoundAtLayerHit and PlaySoundAtDroppableExit.
		/// </summary>
		protected void AddSound(int componentId, AudioId audioId)
		{
			_item.AddComponent<PlaySound>(componentId).audioId = audioId;
		}

		/// <summary>
		/// Sets the color stored in ScoreColor. The callers in this class pass orange for drones
		/// and layered items and purple for special gems.
		/// </summary>
		protected void AddScoreColor(Color color)
		{
			ScoreColor scoreColor = _item.AddComponent<ScoreColor>(CId.ScoreColor);
			scoreColor.color = color;
		}

		/// <summary>
		/// Applies the same rule as GetColorId, with "?" giving ColorId.Random, but reads the given
		/// layer through GetStringFromLevel and layerMap.
		/// </summary>
		private ColorId GetColorIdFromLevel(LayerId layer, int index)
		{
			string stringFromLevel = GetStringFromLevel(layer, "colors", index);
			return (!(stringFromLevel == "?")) ? colors.GetColorId("Color" + stringFromLevel) : ColorId.Random;
		}

		/// <summary>
		/// Window-like item, serialized as "-" like InitWindowGem. It has no Invisible flag and
		/// carries a Converter whose products come from the items layer's options for this cell.
		/// </summary>
		public void InitConverter(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Converter);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddSerialization("types", "-");
			item.AddComponent(CId.Window);
			item.AddComponent(CId.UselessForHailstorm);
			item.AddComponent(CId.PreventNibblonianMove);
			string stringFromLevel = GetStringFromLevel(LayerId.Items, "options", _index);
			Converter converter = item.AddComponent<Converter>(CId.Converter);
			// With "?" it picks among "s", "b" and "r", the serialization codes InitBullet,
			// InitBomb and InitRainbow use, weighted by the three converter weights in settings.
			// Any other option becomes the single product with weight 100.
			if (stringFromLevel == "?")
			{
				converter.products = new List<string>
				{
					"s",
					"b",
					"r"
				};
				converter.productWeights = new List<int>
				{
					settings.converterBulletWeight,
					settings.converterBombWeight,
					settings.converterRainbowWeight
				};
			}
			else
			{
				converter.products = new List<string> { stringFromLevel };
				converter.productWeights = new List<int> { 100 };
			}
			AddItemView("Prefabs/Game/Items/ConverterPrefab");
			ItemEvents.Event event2 = new ItemEvents.Event
			{
				id = ItemEventId.Update
			};
			// The view receives the raw option string, "?" included, not the resolved product
			// list.
			event2.options["type"] = stringFromLevel;
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			itemEvents.events.Add(event2);
		}

		/// <summary>
		/// Colored item with Unlocking and PreventColorChanging. It is registered with itemCounter
		/// once per color rather than under a single name.
		/// </summary>
		public void InitKeyItem(Entity item, int index, ColorId colorId)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Key);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddHitpoints(1);
			AddScoreValue(settings.scoreItem);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Charging);
			item.AddComponent(CId.Magnetic);
			item.AddComponent(CId.TargetableBySpider);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.EatableByNibblonian);
			item.AddComponent(CId.Unlocking);
			item.AddComponent(CId.TargetableByCompanion);
			item.AddComponent(CId.ColorSolvingTarget);
			item.AddComponent(CId.PreventColorChanging);
			item.AddComponent(CId.ShotgunCompanionTarget);
			item.AddComponent(CId.ColorObjective);
			item.AddComponent<ItemColor>(CId.ItemColor).id = colorId;
			AddSerialization("types", "k");
			AddSerialization("colors", colors.GetColorCode(colorId));
			item.AddComponent(CId.UpdateViewColor);
			AddItemView("Prefabs/Game/Items/KeyPrefab");
			// The enum formats as its name and the color as its number, so a color with value 2
			// gives "Key_2".
			itemCounter.AddItem(string.Format("{0}_{1}", ItemTypeId.Key, (int)colorId));
		}

		/// <summary>
		/// Movable layered item with hitpoints from the level or the argument. It is serialized as
		/// "d" with its hitpoints and registered under "Dirt".
		/// </summary>
		public void InitDirtGem(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Dirt);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			item.AddComponent(CId.HittableByNeighbor);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.AlternativeHailstormTarget);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.EatableByNibblonian);
			item.AddComponent(CId.TargetableBySpider);
			item.AddComponent(CId.ConverterMaterial);
			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Items);
			}
			else
			{
				AddHitpoints(hitpoints);
			}
			InitializeHitpointsView(hitpoints);
			AddScoreColor(FuturamaColor.ORANGE);
			AddSerialization("types", "d");
			AddSerialization("hitpoints", hitpoints.ToString());
			AddItemView("Prefabs/Game/Items/DirtPrefab");
			itemCounter.AddItem(ItemTypeId.Dirt.ToString());
			AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveDirt);
		}

		/// <summary>
		/// The type comes from typeId, and both the serialization code and the sprite number are
		/// derived from it. Its sound is attached through PlaySoundAtDroppableExit. The count key
		/// is typeId's enum name.
		/// </summary>
		public void InitDroppingItem(Entity item, int index, ItemTypeId typeId)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(typeId);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddScoreValue(settings.scoreObjectiveLayer);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Droppable);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Slipping);
			item.AddComponent(CId.Climbable);
			AddSerialization("types", GetSerialization(typeId));
			AddItemView("Prefabs/Game/Items/DroppingItemPrefab");
			AddSound(CId.PlaySoundAtDroppableExit, AudioId.CollectDropping);
			ItemEvents.Event event2 = new ItemEvents.Event
			{
				id = ItemEventId.UpdateSprite
			};
			// The sprite number from GetSpriteId goes to the view through an UpdateSprite event.
			event2.options["value"] = GetSpriteId(typeId);
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			itemEvents.events.Add(event2);
			itemCounter.AddItem(typeId.ToString());
		}

		/// <summary>
		/// Drop2 maps to "|", Drop3 to ":", and every other type, including ones that are not
		/// drops, to "!".
		/// </summary>
		private string GetSerialization(ItemTypeId id)
		{
			switch (id)
			{
			case ItemTypeId.Drop2:
				return "|";
			case ItemTypeId.Drop3:
				return ":";
			default:
				return "!";
			}
		}

		/// <summary>
		/// Drop2 maps to 1, Drop3 to 2, and every other type to 0, in step with GetSerialization.
		/// </summary>
		private int GetSpriteId(ItemTypeId id)
		{
			switch (id)
			{
			case ItemTypeId.Drop2:
				return 1;
			case ItemTypeId.Drop3:
				return 2;
			default:
				return 0;
			}
		}

		/// <summary>
		/// Same flags as InitLayeredItem plus BlockShootingAndExplosions. It is serialized as "I"
		/// and uses the same RemoveLayered sound.
		/// </summary>
		public void InitIronWall(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.IronWall);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.HittableByNeighbor);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.AlternativeHailstormTarget);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.EatableByNibblonian);
			item.AddComponent(CId.BlockShootingAndExplosions);
			AddScoreColor(FuturamaColor.ORANGE);
			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Items);
			}
			else
			{
				AddHitpoints(hitpoints);
			}
			AddSerialization("types", "I");
			AddSerialization("hitpoints", hitpoints.ToString());
			InitializeHitpointsView(hitpoints);
			AddItemView("Prefabs/Game/Items/IronWallPrefab");
			AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveLayered);
		}

		/// <summary>
		/// Blocking item with hitpoints from the level or the argument, serialized as "=". It is
		/// hittable by neighbors and scores per layer.
		/// </summary>
		public void InitLayeredItem(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Layered);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.HittableByNeighbor);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.AlternativeHailstormTarget);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.EatableByNibblonian);
			AddScoreColor(FuturamaColor.ORANGE);
			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Items);
			}
			else
			{
				AddHitpoints(hitpoints);
			}
			AddSerialization("types", "=");
			AddSerialization("hitpoints", hitpoints.ToString());
			InitializeHitpointsView(hitpoints);
			AddItemView("Prefabs/Game/Items/FishcanPrefab");
			AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveLayered);
		}

		/// <summary>
		/// Blocking, slippery item with Viral and Factory flags, serialized as "W". It has no
		/// hitpoints.
		/// </summary>
		public void InitViralFactoryItem(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.ViralFactory);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddSerialization("types", "W");
			item.AddComponent(CId.Viral);
			item.AddComponent(CId.Factory);
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.Slippery);
			AddItemView("Prefabs/Game/Items/ViralFactoryPrefab");
		}

		/// <summary>
		/// Hitpoints are resolved before the flags are added. Order does not matter because each
		/// helper adds a separate component.
		/// </summary>
		public void InitViralItem(Entity item, int index, bool initFromLevelData = false, int hitpoints = 1)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Viral);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddSerialization("types", "V");
			if (initFromLevelData)
			{
				hitpoints = AddHitpointsFromLevel(LayerId.Items);
			}
			else
			{
				AddHitpoints(hitpoints);
			}
			InitializeHitpointsView(hitpoints);
			AddScoreColor(FuturamaColor.ORANGE);
			item.AddComponent(CId.HittableByNeighbor);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.Viral);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.AlternativeHailstormTarget);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.EatableByNibblonian);
			item.AddComponent(CId.TargetableBySpider);
			AddItemView("Prefabs/Game/Items/ViralItemPrefab");
			AddSound(CId.PlaySoundAtLayerHit, AudioId.RemoveViral);
		}

		/// <summary>
		/// The Connection id comes from the covers layer's options when initFromLevelData is true,
		/// and from the option argument otherwise.
		/// </summary>
		public void InitPortalEntrance(Entity item, int index, bool initFromLevelData, string option = "")
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.PortalEntrance);
			AddBoardPosition(LayerId.Covers);
			AddScreenPosition();
			AddSerialization("types", "p");
			item.AddComponent(CId.PortalEntrance);
			if (initFromLevelData)
			{
				option = GetStringFromLevel(LayerId.Covers, "options", _index);
			}
			_item.AddComponent<Connection>(CId.Connection).id = option;
			string text = "Prefabs/Game/Items/PortalEntrancePrefab";
			AddItemView(text);
		}

		/// <summary>
		/// Mirrors InitPortalEntrance, with the PortalExit flag and type, serialization "P" and the
		/// exit prefab.
		/// </summary>
		public void InitPortalExit(Entity item, int index, bool initFromLevelData, string option = "")
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.PortalExit);
			AddBoardPosition(LayerId.Covers);
			AddScreenPosition();
			AddSerialization("types", "P");
			item.AddComponent(CId.PortalExit);
			if (initFromLevelData)
			{
				option = GetStringFromLevel(LayerId.Covers, "options", _index);
			}
			_item.AddComponent<Connection>(CId.Connection).id = option;
			string text = "Prefabs/Game/Items/PortalExitPrefab";
			AddItemView(text);
		}

		/// <summary>
		/// Has no Hitpoints component, unlike the bullet and the rainbow. The explosion count comes
		/// from round.bombExplosions, while whether all layers are destroyed comes from settings.
		/// </summary>
		public void InitBomb(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Bomb);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddScoreValue(settings.scoreBomb);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.AutoMerging);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.AvoidedBySpawningClimber);
			item.AddComponent(CId.PreventNibblonianMove);
			Exploding exploding = item.AddComponent<Exploding>(CId.Exploding);
			exploding.radius = 1;
			exploding.amount = round.bombExplosions;
			exploding.destroyAllLayers = settings.bombDestroysAllLayers;
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.ActivateOnceOnHit);
			item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);
			item.AddComponent(CId.ConverterMaterial);
			AddScoreColor(FuturamaColor.PURPLE);
			RunIdleAnimation();
			AddSerialization("types", "b");
			AddItemView("Prefabs/Game/Items/BombPrefab");
		}

		/// <summary>
		/// Has 1 hitpoint and BulletShooting, and dissolves after it is activated. It is serialized
		/// as "s".
		/// </summary>
		public void InitBullet(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Bullet);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddHitpoints(1);
			AddScoreValue(settings.scoreBullet);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.AutoMerging);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.BulletShooting);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.ActivateOnceOnHit);
			item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.AvoidedBySpawningClimber);
			item.AddComponent(CId.ConverterMaterial);
			item.AddComponent(CId.PreventNibblonianMove);
			AddScoreColor(FuturamaColor.PURPLE);
			RunIdleAnimation();
			AddSerialization("types", "s");
			AddItemView("Prefabs/Game/Items/BulletPrefab");
		}

		/// <summary>
		/// ColorSolving special gem with 1 hitpoint, serialized as "r" and scored with
		/// scoreRainbow.
		/// </summary>
		public void InitRainbow(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Rainbow);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddHitpoints(1);
			AddScoreValue(settings.scoreRainbow);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.AutoMerging);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.ActivateOnceOnHit);
			item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);
			item.AddComponent(CId.ColorSolving);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.AvoidedBySpawningClimber);
			item.AddComponent(CId.ConverterMaterial);
			item.AddComponent(CId.PreventNibblonianMove);
			AddScoreColor(FuturamaColor.PURPLE);
			RunIdleAnimation();
			AddSerialization("types", "r");
			AddItemView("Prefabs/Game/Items/RainbowPrefab");
		}

		/// <summary>
		/// Blocks input on its tutorial cell and has no view, so nothing is drawn.
		/// </summary>
		public void InitTutorialBlocker(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.TutorialBlocker);
			AddBoardPosition(LayerId.Tutorial);
			AddScreenPosition();
			item.AddComponent(CId.InputBlocking);
		}

		/// <summary>
		/// Blocks input and dims its cell. The opacity targets 0.7 over a 0.5 second tween, and the
		/// UpdateOpacity flag is ensured.
		/// </summary>
		public void InitTutorialCover(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.TutorialCover);
			AddBoardPosition(LayerId.Tutorial);
			AddScreenPosition();
			item.AddComponent(CId.InputBlocking);
			AddItemView("Prefabs/Game/Items/TutorialCoverPrefab");
			Opacity opacity = item.AddComponent<Opacity>(CId.Opacity);
			opacity.alpha = 0.7f;
			opacity.tweenTime = 0.5f;
			item.EnsureComponent(CId.UpdateOpacity);
		}

		public void InitBulletBomb(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.BulletBomb);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddHitpoints(1);
			// Sums the bomb and bullet scores before applying the modifier. With 100 and 50 and a
			// modifier of 1.5, the result is 150 × 1.5 = 225.
			AddScoreValue(settings.scoreBomb + settings.scoreBullet, settings.scoreUltraModifier);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.ActivateOnceOnHit);
			item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);
			item.AddComponent(CId.BombShooting);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.AvoidedBySpawningClimber);
			item.AddComponent(CId.ConverterMaterial);
			item.AddComponent(CId.PreventNibblonianMove);
			AddScoreColor(FuturamaColor.PURPLE);
			RunIdleAnimation();
			AddSerialization("types", "Z");
			AddItemView("Prefabs/Game/Items/BulletBombPrefab");
		}

		public void InitBulletStar(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.BulletStar);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddHitpoints(1);
			// Scores twice the bomb value times the modifier, so a bomb score of 100 with a
			// modifier of 1.5 gives 300.
			AddScoreValue(settings.scoreBomb * 2, settings.scoreUltraModifier);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.ActivateOnceOnHit);
			item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);
			item.AddComponent(CId.StarShooting);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.AvoidedBySpawningClimber);
			item.AddComponent(CId.ConverterMaterial);
			item.AddComponent(CId.PreventNibblonianMove);
			AddScoreColor(FuturamaColor.PURPLE);
			RunIdleAnimation();
			AddSerialization("types", "S");
			AddItemView("Prefabs/Game/Items/BulletStarPrefab");
		}

		/// <summary>
		/// Radius-2 explosion whose count comes from settings.bombExplosions, whereas InitBomb
		/// reads round. It has no hitpoints and no DissolveAfterActivation flag.
		/// </summary>
		public void InitDoubleBomb(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.DoubleBomb);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddScoreValue(settings.scoreBomb * 2, settings.scoreUltraModifier);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);
			Exploding exploding = item.AddComponent<Exploding>(CId.Exploding);
			exploding.radius = 2;
			exploding.amount = settings.bombExplosions;
			exploding.destroyAllLayers = settings.bombDestroysAllLayers;
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.ActivateOnceOnHit);
			item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.ConverterMaterial);
			item.AddComponent(CId.PreventNibblonianMove);
			AddScoreColor(FuturamaColor.PURPLE);
			RunIdleAnimation();
			AddSerialization("types", "B");
			AddItemView("Prefabs/Game/Items/DoubleBombPrefab");
		}

		/// <summary>
		/// ColorSweeping gem that scores twice the rainbow value times the modifier, serialized as
		/// "R".
		/// </summary>
		public void InitDoubleRainbow(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.DoubleRainbow);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddHitpoints(1);
			AddScoreValue(settings.scoreRainbow * 2, settings.scoreUltraModifier);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.ActivateOnceOnHit);
			item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);
			item.AddComponent(CId.ColorSweeping);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.AvoidedBySpawningClimber);
			item.AddComponent(CId.ConverterMaterial);
			item.AddComponent(CId.PreventNibblonianMove);
			AddScoreColor(FuturamaColor.PURPLE);
			RunIdleAnimation();
			AddSerialization("types", "R");
			AddItemView("Prefabs/Game/Items/DoubleRainbowPrefab");
		}

		/// <summary>
		/// ColorExploding gem that scores the bomb plus rainbow values times the modifier,
		/// serialized as "Y".
		/// </summary>
		public void InitRainBomb(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.RainBomb);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddHitpoints(1);
			AddScoreValue(settings.scoreBomb + settings.scoreRainbow, settings.scoreUltraModifier);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.ActivateOnceOnHit);
			item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);
			item.AddComponent(CId.ColorExploding);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.AvoidedBySpawningClimber);
			item.AddComponent(CId.ConverterMaterial);
			item.AddComponent(CId.PreventNibblonianMove);
			AddScoreColor(FuturamaColor.PURPLE);
			RunIdleAnimation();
			AddSerialization("types", "Y");
			AddItemView("Prefabs/Game/Items/RainbowBombPrefab");
		}

		/// <summary>
		/// ColorShooting gem that scores the rainbow plus bullet values times the modifier,
		/// serialized as "X".
		/// </summary>
		public void InitRainBullet(Entity item, int index)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.RainBullet);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			AddHitpoints(1);
			AddScoreValue(settings.scoreRainbow + settings.scoreBullet, settings.scoreUltraModifier);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.Swappable);
			item.AddComponent(CId.AlwaysSwappable);
			item.AddComponent(CId.Movable);
			item.AddComponent(CId.Activatable);
			item.AddComponent(CId.ActivateOnceOnHit);
			item.AddComponent(CId.ToActivateOnceOnHit);
			item.AddComponent(CId.DissolveAfterActivation);
			item.AddComponent(CId.ColorShooting);
			item.AddComponent(CId.Climbable);
			item.AddComponent(CId.EatableBySnake);
			item.AddComponent(CId.AvoidedBySpawningClimber);
			item.AddComponent(CId.ConverterMaterial);
			item.AddComponent(CId.PreventNibblonianMove);
			AddScoreColor(FuturamaColor.PURPLE);
			RunIdleAnimation();
			AddSerialization("types", "X");
			AddItemView("Prefabs/Game/Items/RainbowBulletPrefab");
		}

		/// <summary>
		/// When initFromLevelData is true, the color count is read from the items layer's
		/// "hitpoints" entry for the cell. Otherwise it is the argument, 6 by default. The same
		/// count goes to Wheel.Init and to the view through a SetColorCount event.
		/// </summary>
		public void InitWheel(Entity item, int index, bool initFromLevelData = false, int colorCount = 6)
		{
			_item = item;
			_index = index;
			Reset();
			AddItemType(ItemTypeId.Wheel);
			AddBoardPosition(LayerId.Items);
			AddScreenPosition();
			item.AddComponent(CId.Blocking);
			item.AddComponent(CId.HittableByNeighbor);
			item.AddComponent(CId.Dissolvable);
			item.AddComponent(CId.LayerScoring);
			item.AddComponent(CId.HitStopping);
			item.AddComponent(CId.BlockShootingAndExplosions);
			if (initFromLevelData)
			{
				colorCount = GetIntFromLevel(LayerId.Items, "hitpoints", index);
			}
			Wheel wheel = item.AddComponent<Wheel>(CId.Wheel);
			wheel.Init(colorCount);
			ItemEvents.Event event2 = new ItemEvents.Event
			{
				id = ItemEventId.SetColorCount
			};
			event2.options["color_count"] = colorCount;
			ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
			itemEvents.events.Add(event2);
			AddSerialization("types", "w");
			AddItemView("Prefabs/Game/Items/WheelPrefab");
		}
	}
}
