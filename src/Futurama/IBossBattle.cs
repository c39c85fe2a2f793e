/*
 * Holds boss battle state: a color combo list, playerHitpointsModifer, and per-player data keyed
 * by PlayerTypeId.
 */
namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using Alsanor.Utils.Math;

    public interface IBossBattle
    {
        List<ColorId> colorCombo { get; set; }
        float playerHitpointsModifer { get; set; }
        Dictionary<PlayerTypeId, BossBattle.Player> players { get; set; }
    }
}
