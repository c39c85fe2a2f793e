/*
 * Snapshot of a boss battle for display: one PlayerData each for the user and the boss, which side
 * is current, and the last objective scored. PlayerData derives a remaining-health share from the
 * player's damage and hitpoints.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class BossBattleProgress
    {
        public class PlayerData
        {
            public List<ColorId> comboColorIds;
            public List<ColorId> comboColorIdsLeft;
            public CharacterId characterId;
            public string worldId;
            public string namePlateText;
            public float relativeHealthAmount;

            public PlayerData(BossBattle.Player player,
                List<ColorId> colorCombo, CharacterId character, string world,
                string namePlateText = null)
            {
                comboColorIds = colorCombo;
                comboColorIdsLeft = player.colorCombo;
                characterId = character;
                worldId = world;

                // Damage 30 of 120 hitpoints gives 1 - 0.25 = 0.75. Because this is float
                // division, 0 hitpoints yields NaN or negative infinity instead of throwing.
                relativeHealthAmount = 1 - ((float) player.damage / (float) player.hitpoints);

                this.namePlateText = namePlateText;
            }
        }

        public PlayerData user { get; set; }
        public PlayerData boss { get; set; }

        public PlayerData currentPlayerData
        {
            // Boss selects boss, and every other PlayerTypeId value falls back to user.
            get { return currentPlayerId == PlayerTypeId.Boss ? boss : user; }
        }

        public PlayerTypeId currentPlayerId { get; set;}

        public ObjectiveScored objectiveScored { get; set; }
    }
}
