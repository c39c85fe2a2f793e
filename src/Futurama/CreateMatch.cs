/*
 * Searches for board cells that can be recoloured into an almost-complete match of matchLength and
 * returns them through the injected return value, or an empty list if none is found. Starting from
 * shuffled candidates, PickNeighbour grows a connected chain of colour-compatible neighbours depth
 * first. Once the chain is long enough, SwapAway moves one member to an adjacent candidate cell
 * that touches no other member. CheckCombosForAssignment then recolours those cells and keeps them
 * only if the whole board has no combo, restoring the old colours otherwise.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class CreateMatch : Command
	{

		[Inject]
		public ReturnValue<List<int>> solutionReturnValue{ get; set;}

		[Inject]
		public List<int> indices {get; set;}

		[Inject]
		public List<ColorId> colors {get; set;}

		[Inject]
		public int matchLength { get; set; }

		[Inject]
		public IBoard board { get; set;}

		[Inject]
		public IFindCombosHelper findCombos { get; set;}

		public override void Execute()
		{
			var allPossibleIndices = new List<int>(indices);
			allPossibleIndices.Shuffle ();

			// With exactly one allowed colour the chain is fixed to it. Otherwise Random lets the
			// first concretely coloured neighbour decide.
			var colorId = colors.Count == 1 ? colors[0] : ColorId.Random;
			List<int> result = new List<int>();
			// Each pass starts a fresh chain from another candidate until one yields a result or
			// the candidates run out.
			while( result.Count == 0 && allPossibleIndices.Count > 0){
				var firstIndex = allPossibleIndices.Pop();
				var firstList = new List<int>();
				firstList.Add(firstIndex);
				result = PickNeighbour (firstList, allPossibleIndices, colorId, matchLength);
			}

			solutionReturnValue.value = result;
		}


		/// <summary>
		/// Extends the chain from its newest member backwards, trying each shuffled neighbour not
		/// already in it, and returns the first non-empty result found deeper in the recursion. An
		/// empty list means this branch failed.
		/// </summary>
		private List<int> PickNeighbour(List<int> assignment, List<int> possibleIndices, ColorId color, int matchLength)
		{
			
			if(assignment.Count >= matchLength)
			{
				return SwapAway(assignment, possibleIndices, color);
			}
			
			//look at index and visit neighbours
			for(var i = assignment.Count - 1; i >= 0; --i)
			{
				var index = assignment[i];
				var possibleNeighbours = new List<int>(board.GetNeighborIndices(index));
				IList<int> neighbours = possibleNeighbours.Shuffle ();

				foreach(var neighbour in neighbours){
					var item = board.GetItemAt(LayerId.Items, neighbour);

					if(assignment.Contains(neighbour)){
						continue;
					}

					if(!item.HasComponent(CId.ItemColor)){
						continue;
					}

					var c = item.GetComponent<ItemColor> (CId.ItemColor);
					var isPossibleColor = color == ColorId.Random && colors.Contains (c.id);

					// A neighbour fits when the search colour is Random and its colour is allowed,
					// when its own colour is Random, or when it equals the search colour. A Red
					// search accepts Red or Random items and rejects Blue.
					if( !isPossibleColor && c.id != ColorId.Random && c.id != color){
						continue;
					}

					var newAssignment = new List<int>(assignment);
					newAssignment.Add(neighbour);
					// A Random neighbour keeps the current branch colour, so a chain can stay
					// Random until a concrete colour appears.
					var branchColor = color;
					if(c.id != ColorId.Random)
					{
						branchColor = c.id;
					}


					var result = PickNeighbour(newAssignment, possibleIndices, branchColor, matchLength);

					if( result.Count > 0 )
					{
						return result;
					}

				}

			}


			return new List<int>();
		}

		/// <summary>
		/// The moved-to cell must be a remaining candidate, outside the chain and adjacent to no
		/// other member. The first variant that passes the combo check wins.
		/// </summary>
		private List<int> SwapAway(List<int> assignment, List<int> possibleIndices, ColorId color){
			foreach(var element in assignment){
				var possibleNeighbours = new List<int>(board.GetNeighborIndices(element));
				var neighbours = possibleNeighbours.Shuffle ();

				foreach (var n in neighbours) {
					if(!possibleIndices.Contains(n)){
						continue;
					}

					if(assignment.Contains (n)){
						continue;
					}

					if(IsNeighbourToAssignment(n, assignment, element)){
						continue;
					}

					var newAssignment = new List<int>(assignment);
					newAssignment.Remove(element);
					newAssignment.Add(n);
					newAssignment = CheckCombosForAssignment (newAssignment, color);

					if(newAssignment.Count > 0){
						return newAssignment;
					}
				}
			}

			return new List<int>();
		}


		private List<int> CheckCombosForAssignment(List<int> assignment, ColorId color){

			// A chain that never met a concrete colour gets a random allowed colour here.
			if(color == ColorId.Random){
				color = colors.Random ();
			}
			var before = ApplyColorToAssignment (assignment, color);
			var combos = new List<Combo>();
			findCombos.Execute (combos, board.allIndices, true);

			// Any combo anywhere on the board rejects the assignment, and each cell gets its
			// previous colour back.
			if(combos.Count > 0){
				foreach(var element in assignment){
					var c = board.GetItemAt (LayerId.Items, element).GetComponent<ItemColor> (CId.ItemColor);
					c.id = before.ContainsKey(element) ? before [element] : ColorId.None;
				}
				return new List<int>();
			}

			Log.InfoFormat ("MATCH CREATED WITH COLOR {0} AT {1}", color, assignment.ToStringList ());
			return assignment;
		}

		private Dictionary<int, ColorId> ApplyColorToAssignment(List<int> assignment, ColorId color)
		{
			var map = new Dictionary<int, ColorId>();
			if(assignment.Count>0)
			{
				
				foreach(var element in assignment)
				{
					var item = board.GetItemAt(LayerId.Items, element);
					map[element] = item.GetComponent<ItemColor> (CId.ItemColor).id;
					item.GetComponent<ItemColor> (CId.ItemColor).id = color;
					// Marks the view so its shown colour is refreshed.
					item.EnsureComponent (CId.UpdateViewColor);
				}
			}

			return map;
		}

		/// <summary>
		/// selectedIndex is the member being moved away, so adjacency to its own old cell is
		/// ignored.
		/// </summary>
		private bool IsNeighbourToAssignment(int index, List<int> assignment, int selectedIndex)
		{
			foreach(var element in assignment){
				if(element == selectedIndex){
					continue;
				}
				if(board.AreNeighbors(index, element)){
					return true;
				}
			}
			return false;
		}

	}
}
