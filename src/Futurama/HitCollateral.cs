namespace Alsanor.Futurama
{
	/// <summary>
	/// Hits a cell as a match, a shot or a plain explosion does: the cover, the item and the field
	/// are hit from the top down, and the first of them that stops hits (a cage, dirt, an empty
	/// cell) shields the layers below. When hitNeighbors is set, the cell's neighbours that take
	/// neighbouring hits are hit too.
	/// </summary>
	public class HitCollateral : HitLayersTopDown
	{
		protected override int stoppingComponent
		{
			get { return CId.HitStopping; }
		}
	}
}
