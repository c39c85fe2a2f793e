using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Base of the commands bound to ActivateCompanionSignal, one per companion type. The
    /// signal's int is the board index the player tapped while the companion was activated.
    /// A subclass checks the index, acts on the board, then calls ActivatedCompanion and enters
    /// a render phase.
    /// </summary>
    public abstract class ActivateCompanion : Command
    {
        [Inject]
        public int activatedIndex { get; set; }

        [Inject]
        public IBoard board { get; set; }

        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public IItemHelper itemHelper { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public IGamePhases phases { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public IRound round { get; set; }

        [Inject]
        public ResetTargetsSignal resetTargets { get; set; }

        protected bool HasColor(int index)
        {
            return board.GetItemAt(LayerId.Items, index).HasComponent(CId.ItemColor);
        }

        /// <summary>
        /// Records a used activation: the marks on the non-targets go, the companion's charge
        /// is emptied, and the move ends once the board settles.
        /// </summary>
        protected void ActivatedCompanion()
        {
            round.lastActionType = LastActionType.UseCompanion;
            resetTargets.Dispatch();
            lastRoundStatistics.companionUsed++;
            companion.Reset();
        }

        protected void EnterRenderCompanionActivation()
        {
            phases.Enter(PhaseType.RenderCompanionActivation);
        }
    }
}
