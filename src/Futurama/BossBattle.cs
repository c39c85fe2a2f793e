using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The state of a boss battle round: the players by type and the colour combo that hurts the
    /// opponent. players stays null in a level without a boss, which is how HandleEndOfMove tells.
    /// In a boss level both players start unhurt with health on a 0 to 100 scale (the user's
    /// scaled by playerHitpointsModifer), and the combo is COLOR_COMBO_LENGTH different colours
    /// of the level, picked at random, each player with all of them still to collect.
    /// </summary>
    public class BossBattle : IBossBattle
    {
        public const int HITPOINTS = 100;
        public const int COLOR_COMBO_LENGTH = 3;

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

        [Inject]
        public ILevel level { get; set; }

        public List<ColorId> colorCombo { get; set; }
        public float playerHitpointsModifer { get; set; }
        public Dictionary<PlayerTypeId, Player> players { get; set; }

        public BossBattle()
        {
            playerHitpointsModifer = 1f;
        }

        [PostConstruct]
        public void Init()
        {
            if (!level.hasBoss)
            {
                return;
            }

            var colors = new List<ColorId>(level.colorSpawningOrder);
            colorCombo = new List<ColorId>();
            while (colorCombo.Count < COLOR_COMBO_LENGTH && colors.Count > 0)
            {
                int pick = SeededRandom.NextInt(colors.Count);
                colorCombo.Add(colors[pick]);
                colors.RemoveAt(pick);
            }

            players = new Dictionary<PlayerTypeId, Player>();
            players[PlayerTypeId.User] = CreatePlayer((int)(HITPOINTS * playerHitpointsModifer));
            players[PlayerTypeId.Boss] = CreatePlayer(HITPOINTS);
        }

        private Player CreatePlayer(int hitpoints)
        {
            return new Player()
            {
                hitpoints = hitpoints,
                colorCombo = new List<ColorId>(colorCombo)
            };
        }
    }
}
