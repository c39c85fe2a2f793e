/*
 * Tracks a companion's current and previous state, color, charge against requiredCharge, charge
 * modifier, input type and moves. It also takes hooks for level win, level loss and resuming with
 * extra moves.
 */
using Alsanor.Utils.Math;

namespace Alsanor.Futurama
{
    public interface ICompanion
    {
        CompanionState state { get; set; }
        CompanionState previousState { get; set; }
        float chargeLevel { get; }
        ColorId currentColor { get; set; }
        int requiredCharge { get; set; }
        int totalCharge { get; }
        float chargeModifier { get; set; }
        string descriptionLocalizationKey { get; set; }
        bool isCancelable { get; set; }
        int movesAmount { get; set; }
        int remainingMoves { get; set; }

        CompanionInputType inputType { get; set; }

        void Charge(int amount);
        bool ShouldCharge();
        /// <summary>
        /// Returns a float, while Charge takes an int amount.
        /// </summary>
        float ExtractCharge();
        void Reset();

        void ChargeToFull();

        void LevelWin();
        void LevelLose();
        void ResumeWithExtraMoves();
    }
}
