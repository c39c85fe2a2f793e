using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The climbers of a round: whether they climb after the next move (input opening allows it,
    /// HandleClimbing uses it up), and the climbers that have reached the top and lose the round.
    /// </summary>
    public class Climber : IClimber
    {
        public Climber()
        {
            climbersReachedTop = new List<Entity>();
        }

        public bool shouldClimb { get; set; }
        public IList<Entity> climbersReachedTop { get; private set; }
    }
}
