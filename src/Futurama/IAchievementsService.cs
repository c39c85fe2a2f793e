namespace Alsanor.Futurama
{
    public interface IAchievementsService
    {
        /// <summary>
        /// Unlocking an achievement that is already confirmed does nothing.
        /// </summary>
        void Unlock(string id);

        /// <summary>
        /// The number of ad spins counted for the ad spin achievements.
        /// </summary>
        int amountAdSpins { get; set; }
    }
}
