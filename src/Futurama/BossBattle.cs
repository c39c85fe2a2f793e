using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The state of a boss battle round: the players by type and the colour combo that hurts the
    /// opponent. players stays null in a level without a boss, which is how HandleEndOfMove tells.
    /// </summary>
    public class BossBattle : IBossBattle
    {
        /// <summary>
        /// One side of the battle. Damage adds up against the hitpoints; colorCombo holds the
        /// colours of the combo still left to collect.
        /// </summary>
        public class Player
        {
            public int hitpoints { get; set; }
            public int damage { get; set; }
            public List<ColorId> colorCombo { get; set; }
            public bool colorComboActivate { get; set; }

            public bool isAlive
            {
                get { return damage < hitpoints; }
            }
        }

        public List<ColorId> colorCombo { get; set; }
        public float playerHitpointsModifer { get; set; }
        public Dictionary<PlayerTypeId, Player> players { get; set; }
    }
}
