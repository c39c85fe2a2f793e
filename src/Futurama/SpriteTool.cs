using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Finds which sprite an effect should show for a board item.
    /// </summary>
    public class SpriteTool
    {
        /// <summary>
        /// The sprite the item's layer shows on the board (its BoardItemLayer.spriteId), so the
        /// hailstorm's falling copy looks like the item it takes.
        /// </summary>
        public string GetSpriteId(AcceptHailstormBoost.HailstormHitData.AffectedItem data)
        {
            Entity item = data.item;
            return item.GetComponent<BoardItemLayer>(CId.BoardItemLayer).spriteId;
        }
    }
}
