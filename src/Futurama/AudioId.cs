/*
 * Names every sound effect the game can ask for, as the id given to IAudioService.Play and
 * GetVariationCount and the optional sound of the music fades. The ids are grouped by where they
 * are heard: buttons and popups, currency, map, characters, board, boosts, boss battle, round end,
 * wheels and collections. In the shown AudioService no id plays anything and every id has zero
 * variations.
 */
namespace Alsanor.Futurama
{
    /// <summary>
    /// Sound effects. None plays nothing; Default is the audio service's own default sound, as
    /// used by the music fades.
    /// </summary>
    public enum AudioId
    {
        /// <summary>
        /// As the first member, None has the value 0, so an AudioId field that is never assigned
        /// holds None.
        /// </summary>
        None,
        /// <summary>
        /// Default has the value 1 and is the sound Crossfade and FadeIn use when the caller names
        /// none.
        /// </summary>
        Default,

        // Buttons and popups
        NeutralButton,
        NegativeButton,
        PopupAppearing,
        PopupDisappearing,
        PauseMenuShow,
        PauseMenuHide,
        SideBarOpen,
        SideBarClosed,
        SideBarTabSwitch,
        TextTyping,
        ModalNextBubble,
        ModalFinished,

        // Currency
        BuyCurrency,
        SpendCurrency,

        // Map
        MetaMapWorldUnfold,
        WorldMapLevelNodePressed,
        UnlockNode,

        // Characters
        CharacterSelected,
        CharacterLevelStart,
        CharacterIndividualAction,
        CharacterCelebration,
        CharacterOutOfMoves,
        CharacterWon,

        // Board
        IllegalSwap,
        Match4Hint,
        RemoveBackground,
        RemoveCage,
        RemoveCreator,
        RemoveDirt,
        RemoveLayered,
        RemoveViral,
        CollectDropping,
        TriggerConveyorBelt,
        CompanionButtonPress,
        CompanionCancelButtonPressed,

        // Boosts
        BoostShopShow,
        BoostTubeAppearing,
        BoostTileClearSelected,
        BoostSuperDroneDeliverySelected,
        BoostHailstormSelected,
        BoostSelectColorSort,
        BoostSelectPrechargeCompanion,
        BoostSelectSuperDroneBulletBombRainbow,

        // Boss battle
        BossBattleSwitchPlayer,
        BossBattleColorComboCompleted,
        BossBattleFlight,
        BossBattleHit,

        // Round end
        ObjectiveBannerShow,
        ObjectiveBannerHide,
        OutOfMoves,
        LevelWon,
        LevelLost,
        WonBannerShow,
        WonBannerHide,
        VictoryStar,

        // Wheels
        AdWheelSpinning,
        AdWheelPrizeAppear,
        AdWheelPrizeFlyAway,

        // Collections
        CollectionsShowDailyCollectibleBar,
        CollectionsHideDailyCollectibleBar,
        CollectionsFillDailyCollectibleBar,
        CollectionsHitDailyCollectibleBarMilestone,
        CollectionsMaxOutDailyCollectibleBar,
        CollectionsBuyCardPack,
        CollectionsOpenRegularCardPack,
        CollectionsOpenPremiumCardPack,
        CollectionsTurnCard,
        CollectionsTurnLegendaryCard,
        CollectionsMoveTurnedCardToCollection,
        CollectionsSwipeThroughCards,
        CollectionsDetailView,
        CollectionsSellCard,
        CollectionsTradeInReward,
        /// <summary>
        /// Values follow declaration order, so inserting a member anywhere above shifts the number
        /// of every later id, while adding new ids here at the end keeps existing numbers
        /// unchanged.
        /// </summary>
        CollectionsClaimReward
    }
}
