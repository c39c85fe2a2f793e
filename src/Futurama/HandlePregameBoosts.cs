using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Applies the next activated pregame boost at round start. PrepareNextMove runs this while
    /// boosts are left, and each boost's command leads back to PrepareNextMove, so the boosts are
    /// applied one after another. The round counts as started once the last one is taken.
    /// </summary>
    public class HandlePregameBoosts : Command
    {
        [Inject]
        public IPregameBoost pregameBoost { get; set; }

        [Inject]
        public ShowPreGameBoostBannerSignal showPreGameBoostBanner { get; set; }

        [Inject]
        public ExecutePregameBoostSignal executePregameBoost { get; set; }

        [Inject]
        public HandleColorSortSignal handleColorSort { get; set; }

        [Inject]
        public GameStartedSignal gameStarted { get; set; }

        public override void Execute()
        {
            // The colour sort goes first: StartGame left the board unrefilled for it.
            BoostType type = pregameBoost.activatedBoosts.Contains(BoostType.ColorSort)
                ? BoostType.ColorSort
                : pregameBoost.activatedBoosts[0];
            pregameBoost.activatedBoosts.Remove(type);
            pregameBoost.executedBoosts.Add(type);

            showPreGameBoostBanner.Dispatch(type);

            if (pregameBoost.activatedBoosts.Count == 0)
            {
                gameStarted.Dispatch();
            }

            if (type == BoostType.ColorSort)
            {
                handleColorSort.Dispatch();
            }
            else
            {
                executePregameBoost.Dispatch();
            }
        }
    }
}
