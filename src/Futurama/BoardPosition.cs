namespace Alsanor.Futurama
{
    /// <summary>
    /// The board cell of an entity: the layer it sits on and the cell index.
    /// </summary>
    public class BoardPosition
    {
        public LayerId layerId;
        public int index;
    }
}
