using strange.extensions.command.api;
using strange.extensions.command.impl;
using System;

namespace Alsanor.Futurama
{
  /// <summary>
  /// Command executed for updating the current offers.
  /// </summary>
  public class UpdateOffers : Command
  {
    //! [Injection and Signalling]
    // Injected data for the command.
    [Inject]
    public IUser  user { get; set; }
    [Inject]
    public IPricing  pricing { get; set; }
    [Inject]
    public IOffers  offers { get; set; }
    [Inject]
    public ITrackingService  trackingService { get; set; }

    //! [Execute]
    // This method is called every time the signal bound to the command is dispatched.
    public override void Execute()
    {
      DateTime   now = Alsanor.ThreadSafe.Time.UtcNow();
      int        epochTimeNow = Alsanor.ThreadSafe.Time.EpochTime(now);

      // Is the pack already active?
      if (user.starterPackUnlockTime > 0 &&
          epochTimeNow < (user.starterPackUnlockTime + pricing.starterPack.timerHours * 3600) &&
           !user.hasBoughtStarterPack) {
        // The starter pack is active from its unlock time for timerHours hours unless it was
        // bought. For example, unlock 1000 with 24 hours lasts until 87400, and 0 means never
        // unlocked. While it is active, offers are cleared and the pinned package is dropped.
        Log.Info("UPDATE OFFERS : STARTER PACK ACTIVE -> IGNORING OFFERS");
        offers.Clear();
        user.offerPackageId = null;
        return;
      }

      // Get current offer
      OfferData         currentOffer = offers.GetOffer(now, user.highestWorldLevel, user.offerHistory);
      OfferPackageData  currentPackage = null;
      string            packageId = null;
      if (currentOffer != null) {
        // Get package for offer
        packageId = currentOffer.GetPackageId(trackingService.amountDollarsSpent, user.highestWorldLevel);
        // A package id that isn't in offers.packages discards the whole offer.
        if (packageId != null   &&   offers.packages.ContainsKey(packageId)) {
          // A previously pinned package wins only if the current offer still lists it and it still
          // exists in packages.
          if ((user.offerPackageId != null) &&
              currentOffer.ContainsPackageId(user.offerPackageId) &&
              offers.packages.ContainsKey(user.offerPackageId)) {
            // We pin the package for the user so that he doesn't see changes
            // with different currencies
            packageId = user.offerPackageId;
            Log.InfoFormat("UPDATE OFFERS : USING PINNED PACKAGE ID = {0}", packageId);
          }

          // Keep that package
          currentPackage = offers.packages[packageId];
          Log.InfoFormat("UPDATE OFFERS : CURRENT OFFER ID = {0} AND PACKAGE ID = {1}", currentOffer.id, currentPackage.id);

          // Track offer availability
          trackingService.TrackEvent(
            "Offer",
            new System.Collections.Generic.Dictionary<string, object> {
              { "st1", "Available" },
              { "st2", currentOffer.id },
              { "st3", currentPackage.id }
            }
          );
        }
        else {
          // Ignore offer with unresolved package
          currentOffer = null;
          packageId = null;
        }
      }

      // Clear the pinned package if no package is available
      if (currentPackage == null) {
        Log.Info("UPDATE OFFERS : NO CURRENT OFFER AVAILABLE");
        user.offerPackageId = null;
      }

      // Update the offers config
      offers.currentOffer = currentOffer;
      offers.currentPackage = currentPackage;
      // Persisted so the next run can pin the same package. It is null whenever no package
      // resolved.
      user.offerPackageId = packageId;
    }
  }
}
