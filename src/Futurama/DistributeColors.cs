using System;
using System.Collections.Generic;
using System.Diagnostics;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Colours the gems at the given cells so that every constraint holds (IDistributeColorContraints:
	/// no combo, a possible move, ...). The colours they have are kept when they already meet the
	/// constraints. Otherwise new colours are drawn from the round's colours, the first time at
	/// random and then each cell avoiding a combo with its neighbours, until the constraints hold or
	/// the time limit has passed. success tells whether they hold; the last colours drawn stay
	/// either way.
	/// </summary>
	public class DistributeColors : Command
	{
		/// <summary>
		/// The cells to colour, the constraints to meet, and the time the search may take.
		/// </summary>
		public class ValueObject
		{
			public List<int> indices = new List<int>();
			public List<Func<DistributeColorConstraints.ContraintVO, bool>> constraints = new List<Func<DistributeColorConstraints.ContraintVO, bool>>();
			public long timeLimitMS;
		}

		[Inject]
		public ReturnValue<bool> success { get; set;}

		[Inject]
		public ValueObject valueObject { get; set;}

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IRound round { get; set;}

		[Inject]
		public IFindCombosHelper findCombos { get; set;}

		public override void Execute()
		{
			var constraintVO = new DistributeColorConstraints.ContraintVO() { indices = valueObject.indices };
			success.value = Holds(constraintVO);
			if(success.value)
			{
				return;
			}

			var watch = Stopwatch.StartNew();
			bool avoidCombos = false;
			do
			{
				var indices = new List<int>(valueObject.indices);
				indices.Shuffle();
				foreach(var index in indices)
				{
					SetColor(index, avoidCombos);
				}
				avoidCombos = true;
				success.value = Holds(constraintVO);
			}
			while(!success.value && watch.ElapsedMilliseconds < valueObject.timeLimitMS);

			foreach(var index in valueObject.indices)
			{
				board.GetItemAt(LayerId.Items, index).EnsureComponent(CId.UpdateViewColor);
			}
		}

		private bool Holds(DistributeColorConstraints.ContraintVO constraintVO)
		{
			foreach(var constraint in valueObject.constraints)
			{
				if(!constraint(constraintVO))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A random colour of the round; when avoiding combos, the round's other colours are tried
		/// in turn if the first one makes a combo at the cell.
		/// </summary>
		private void SetColor(int index, bool avoidCombos)
		{
			var color = board.GetItemAt(LayerId.Items, index).GetComponent<ItemColor>(CId.ItemColor);
			color.id = round.GetRandomColor();
			if(!avoidCombos || !MakesCombo(index))
			{
				return;
			}

			var others = new List<ColorId>(round.colorSpawnPercentages.Keys);
			others.Shuffle();
			foreach(var other in others)
			{
				color.id = other;
				if(!MakesCombo(index))
				{
					return;
				}
			}
		}

		private bool MakesCombo(int index)
		{
			var combos = new List<Combo>();
			findCombos.Execute(combos, new List<int> { index }, true);
			return combos.Count > 0;
		}
	}
}
