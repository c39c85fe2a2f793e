using System;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The round's companion. It waits until input first opens, charges from swaps and scored
    /// items until the required charge is reached (Ready), is Activated by the player and then
    /// cools down with an empty charge, which the next charge turns back into Charging. Every
    /// change made through a method is announced with CompanionUpdatedSignal.
    /// </summary>
    public class Companion : ICompanion
    {
        [Inject]
        public CompanionUpdatedSignal companionUpdated { get; set; }

        /// <summary>
        /// The charge gathered since the companion was last emptied, already multiplied by
        /// chargeModifier.
        /// </summary>
        private int _charge;

        private CompanionState _stateBeforeLose;

        public CompanionState state { get; set; }

        public CompanionState previousState { get; set; }

        /// <summary>
        /// 0 to 1. Without a required charge the companion never fills.
        /// </summary>
        public float chargeLevel
        {
            get { return requiredCharge > 0 ? Math.Min(1f, (float)_charge / requiredCharge) : 0f; }
        }

        public ColorId currentColor { get; set; }

        public int requiredCharge { get; set; }

        /// <summary>
        /// All charge gathered this round, across activations.
        /// </summary>
        public int totalCharge { get; private set; }

        public float chargeModifier { get; set; }

        public string descriptionLocalizationKey { get; set; }

        public bool isCancelable { get; set; }

        public int movesAmount { get; set; }

        public int remainingMoves { get; set; }

        public CompanionInputType inputType { get; set; }

        public Companion()
        {
            state = CompanionState.Waiting;
            previousState = CompanionState.Waiting;
            chargeModifier = 1f;
            inputType = CompanionInputType.Auto;
            isCancelable = true;
        }

        public bool ShouldCharge()
        {
            return requiredCharge > 0 && (state == CompanionState.Charging || state == CompanionState.Cooldown);
        }

        /// <summary>
        /// Adds amount times chargeModifier, rounded. Reaching the required charge makes the
        /// companion Ready; a companion that is not charging ignores the call.
        /// </summary>
        public void Charge(int amount)
        {
            if (ShouldCharge() == false)
            {
                return;
            }

            int charge = (int)Math.Round(amount * chargeModifier);
            totalCharge += charge;
            _charge += charge;
            state = CompanionState.Charging;

            if (_charge >= requiredCharge)
            {
                _charge = requiredCharge;
                state = CompanionState.Ready;
            }

            companionUpdated.Dispatch();
        }

        /// <summary>
        /// Empties the charge and returns the level it had.
        /// </summary>
        public float ExtractCharge()
        {
            float level = chargeLevel;
            _charge = 0;
            companionUpdated.Dispatch();
            return level;
        }

        /// <summary>
        /// Empties the charge after an activation; the companion cools down until it charges
        /// again.
        /// </summary>
        public void Reset()
        {
            _charge = 0;
            state = CompanionState.Cooldown;
            companionUpdated.Dispatch();
        }

        public void ChargeToFull()
        {
            _charge = requiredCharge;
            state = CompanionState.Ready;
            companionUpdated.Dispatch();
        }

        /// <summary>
        /// A won round ends the companion's part: it waits and no longer charges.
        /// </summary>
        public void LevelWin()
        {
            state = CompanionState.Waiting;
            companionUpdated.Dispatch();
        }

        /// <summary>
        /// The state before the loss is kept, so a round continued with extra moves resumes it.
        /// </summary>
        public void LevelLose()
        {
            if (state != CompanionState.Lose)
            {
                _stateBeforeLose = state;
            }
            state = CompanionState.Lose;
            companionUpdated.Dispatch();
        }

        public void ResumeWithExtraMoves()
        {
            state = _stateBeforeLose;
            companionUpdated.Dispatch();
        }
    }
}
