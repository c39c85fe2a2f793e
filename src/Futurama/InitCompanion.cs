/*
 * Fills the round's companion from the level's charge and type, the user's charge multiplier and
 * the running event, and copies its required charge into the last round statistics. It then binds
 * ActivateCompanionSignal to the command for the level's companion type, while post-swap and
 * move-end always go to the default companion commands. Only a colour changer gets a first colour,
 * dispatched after all bindings are in place.
 */
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Sets up the round's companion from the level, the user and the current event, and binds
    /// the companion signals to the commands of the level's companion type. Runs after the board
    /// is coloured, so a colour changer can pick its first colour from the board.
    /// </summary>
    public class InitCompanion : Command
    {
        /// <summary>
        /// Applied only during the double companion charge event; the factor is 1f otherwise.
        /// </summary>
        private const float DOUBLE_CHARGE_EVENT_FACTOR = 2f;

        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public ILevel level { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public IEvents events { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public SetNewCompanionColorSignal setNewCompanionColor { get; set; }

        public override void Execute()
        {
            // Copied from the level unchanged; only chargeModifier depends on the user and the
            // event.
            companion.requiredCharge = level.companionRequiredCharge;

            // The user's adaptive multiplier, doubled while the double-charge event runs.
            bool doubleCharge = events.currentEventType == EventTypeId.DoubleCompanionCharge;
            float eventFactor = doubleCharge ? DOUBLE_CHARGE_EVENT_FACTOR : 1f;
            // Example: a user multiplier of 1.5 gives a modifier of 1.5, or 3 while the event
            // runs.
            companion.chargeModifier = user.companionChargeMultiplier * eventFactor;

            // The enum's name is appended, so ColorChanger gives
            // companion_description_ColorChanger.
            companion.descriptionLocalizationKey = "companion_description_" + level.companionType;
            // With companionNotCancelableUntil at 5, world level 4 gives false and world level 5
            // gives true.
            companion.isCancelable = levelDataProvider.currentWorldLevel >= settings.companionNotCancelableUntil;

            // The statistics record the level's required charge as set above, not scaled by the
            // modifier.
            lastRoundStatistics.companionRequiredCharge = companion.requiredCharge;

            BindActivation();
            // These two bindings do not vary with the companion type.
            commandBinder.Bind<PostSwapCompanionSignal>().To<PostSwapDefaultCompanion>();
            commandBinder.Bind<MoveEndCompanionSignal>().To<MoveEndDefaultCompanion>();

            // Dispatched last, once the charge values and all bindings are set.
            if (level.companionType == CompanionTypeId.ColorChanger)
            {
                setNewCompanionColor.Dispatch();
            }
        }

        private void BindActivation()
        {
            // Each listed type binds its own activation command; any other value falls through to
            // the default.
            switch (level.companionType)
            {
                case CompanionTypeId.ColorChanger:
                    commandBinder.Bind<ActivateCompanionSignal>().To<ActivateColorChangerCompanion>();
                    break;
                case CompanionTypeId.ColorCollect:
                    commandBinder.Bind<ActivateCompanionSignal>().To<ActivateColorCollectCompanion>();
                    break;
                case CompanionTypeId.ColorBucket:
                    commandBinder.Bind<ActivateCompanionSignal>().To<ActivateColorBucketCompanion>();
                    break;
                case CompanionTypeId.ColumnBurster:
                    commandBinder.Bind<ActivateCompanionSignal>().To<ActivateColumnBursterCompanion>();
                    break;
                case CompanionTypeId.InkNeighbors:
                    commandBinder.Bind<ActivateCompanionSignal>().To<ActivateInkNeighborsCompanion>();
                    break;
                case CompanionTypeId.InkSplash:
                    commandBinder.Bind<ActivateCompanionSignal>().To<ActivateInkSplashCompanion>();
                    break;
                case CompanionTypeId.InstaBomb:
                    commandBinder.Bind<ActivateCompanionSignal>().To<ActivateInstaBombCompanion>();
                    break;
                case CompanionTypeId.Magneto:
                    commandBinder.Bind<ActivateCompanionSignal>().To<ActivateMagnetoCompanion>();
                    break;
                case CompanionTypeId.Nibblonian:
                    commandBinder.Bind<ActivateCompanionSignal>().To<ActivateNibblonianCompanion>();
                    break;
                // None and Default: the activation has no board effect.
                default:
                    commandBinder.Bind<ActivateCompanionSignal>().To<ActivateDefaultCompanion>();
                    break;
            }
        }
    }
}
