namespace Alsanor.Futurama
{
	/// <summary>
	/// Hits every layer of a cell, as a bomb that destroys all layers does: the cover, the item and
	/// the field are hit from the top down, even through items that stop ordinary hits. Only an item
	/// that stops destruction (an empty cell) shields the layers below. When hitNeighbors is set,
	/// the cell's neighbours that take neighbouring hits are hit too.
	/// </summary>
	public class HitAllLayers : HitLayersTopDown
	{
		protected override int stoppingComponent
		{
			get { return CId.DestroyStopping; }
		}
	}
}
