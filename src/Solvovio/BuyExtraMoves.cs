/*
 * Spends the player's currency on the next post-game extra-moves package, or, when the balance is
 * short, either opens the currency shop or falls back to asking for extra moves. Execute picks the
 * package by how many have already been bought this round. On success it deducts the price, grants
 * the package's boosts, saves and adds the moves. On a shortfall with startPurchaseOnOutOfCurrency
 * set, the shop's finish callback dispatches BuyExtraMovesSignal, so the purchase is tried again.
 */
namespace Alsanor.Solvovio
{
public class BuyExtraMoves : strange.extensions.command.impl.Command
{
  #region Dependencies

  [Inject]
  public bool startPurchaseOnOutOfCurrency { get; set; }

  [Inject]
  public IPricing pricing { get; set; }

  [Inject]
  public IUser user { get; set; }

  [Inject]
  public AddMovesSignal addMoves { get; set; }

  [Inject]
  public ClearFinishedClimbersSignal clearFinishedClimbers { get; set; }

  [Inject]
  public SaveUserSignal saveUser { get; set; }

  [Inject]
  public ILastRoundStatistics lastRoundStatistics { get; set; }

  [Inject]
  public TrackCurrencyTransactionSignal trackCurrencyTransaction { get; set; }

  [Inject]
  public ManagedViewEventSignal managedViewEvent { get; set; }

  [Inject]
  public BuyExtraMovesSignal buyExtraMoves { get; set; }

  [Inject]
  public UpdateBoostsUISignal updateBoostsUI { get; set; }

  [Inject]
  public ITrackingService trackingService { get; set; }

  [Inject]
  public ISettings settings { get; set; }

  [Inject]
  public IAudioService audioService { get; set; }

  [Inject]
  public IUIState uiState { get; set; }

  [Inject]
  public IEvents events { get; set; }

  #endregion

  public override void Execute()
  {
    // The package depends on the running count in extraMovesBought, which is raised below after
    // each purchase, so every later buy in the same round asks pricing for the next package.
    PostGamePackage package = pricing.GetPostGamePackage(lastRoundStatistics.extraMovesBought);
    if (user.currency >= package.price)
    {
      // Tracking runs before the price is deducted and records the package's moves and price.
      this.TrackBuyMoves(package);
      this.UpdateLastRoundStatistics();
      user.currency -= package.price;
      clearFinishedClimbers.Dispatch(false);

      // Each entry in package.boosts adds one to that boost's amount and refreshes its UI, so a
      // boost listed twice is granted twice.
      foreach (BoostType boost in package.boosts)
      {
        user.GetBoostData(boost).amount++;
        updateBoostsUI.Dispatch(boost);
      }

      saveUser.Dispatch(true);
      lastRoundStatistics.extraMovesBought++;
      audioService.Play(AudioId.SpendCurrency, CharacterId.Default);
      managedViewEvent.Dispatch("!Resume");
      int extraMoves = package.moves;
      // During a DoubleExtraMoves event the moves are doubled, for example a 5-move package adds
      // 10.
      if (events.currentEventType == EventTypeId.DoubleExtraMoves)
      {
        extraMoves *= 2;
      }
      addMoves.Dispatch(extraMoves);
    }
    else if (startPurchaseOnOutOfCurrency)
    {
      BuyExtraMovesSignal buyExtraMoves_ = buyExtraMoves;
      uiState.addCurrency.Reset();
      // Only the shortfall is requested, for example a price of 900 with 300 in hand asks for 600.
      uiState.addCurrency.amountCurrencyRequired = package.price - user.currency;
      // When the currency purchase finishes, the shop dispatches BuyExtraMovesSignal, so this
      // command runs again with the new balance.
      uiState.addCurrency.onPurchaseFinished = buyExtraMoves_.Dispatch;
      managedViewEvent.Dispatch("!OutOfCurrency");
    }
    else
    {
      managedViewEvent.Dispatch("!AskForExtraMoves");
    }
  }

  private void UpdateLastRoundStatistics()
  {
    // The entry is created at zero on first use, so the increment below works for a key not yet
    // present.
    if (!lastRoundStatistics.itemsBought.ContainsKey("extra_health"))
    {
      lastRoundStatistics.itemsBought["extra_health"] = 0;
    }

    lastRoundStatistics.itemsBought["extra_health"] += 1;
  }

  private void TrackBuyMoves(PostGamePackage package)
  {
    TrackCurrencyTransaction.TransactionData transactionData = new TrackCurrencyTransaction.TransactionData
    {
      type = "post_boost",
      item = "extra_moves",
      amountBought = package.moves,
      amountSpent = package.price,
      amountBeforeBuying = 0
    };
    this.trackCurrencyTransaction.Dispatch(transactionData);
  }
}
}
