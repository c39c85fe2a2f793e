/*
 * Keeps the offers and packages read from config, plus the chosen current offer and package;
 * offerAvailable requires both of them. Update must load packages before offers are verified,
 * because verification checks each group's package id against them. Verification keeps only active
 * offers, sorts them by start and rejects overlaps or missing packages; any failure empties the
 * offer list. GetOffer then returns the first offer, in start order, whose window holds the given
 * time and whose count in offerHistory is under its limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Alsanor.Foundation.Json;
using Alsanor.Utils;


namespace Alsanor.Solvovio
{
    public class Offers : IOffers
    {
        public Offers()
        {
            offers = new List<OfferData>();
            packages = new Dictionary<string, OfferPackageData>();
        }

        public OfferData currentOffer { get; set; }
        public OfferPackageData currentPackage { get; set; }
        public bool offerAvailable { get { return (currentOffer != null && currentPackage != null); } }

        public List<OfferData> offers { get; private set; }
        public Dictionary<string, OfferPackageData> packages { get; private set; }

        public void Clear()
        {
            currentOffer = null;
            currentPackage = null;
        }

        /// <summary>
        /// Both window bounds are strict, so an offer is not found at its exact start or end time.
        /// An id absent from offerHistory passes whatever its limit.
        /// </summary>
        public OfferData GetOffer(DateTime nowUTC, WorldLevelPair userHighestWorldLevel, Dictionary<string, int> offerHistory)
        {
            return offers.Find(item => item.start < nowUTC && item.end > nowUTC &&
                                      (!offerHistory.ContainsKey(item.id) || offerHistory[item.id] < item.limit));
        }

        /// <summary>
        /// Returns the first package met whose productId equals the argument, or null if there is
        /// none.
        /// </summary>
        public OfferPackageData GetPackage(string productId)
        {
            OfferPackageData result = null;
            foreach (var currentPackage in packages.Values)
            {
                if (currentPackage.productId == productId)
                {
                    result = currentPackage;
                    break;
                }
            }

            return result;
        }

        public void Update(JSONNode offerData, JSONNode packageData)
        {
            offers.Clear();
            this.offers = offerData.ToList<OfferData>(dict => new OfferData(dict), "{0}");

            UpdatePackages(packageData);

            CleanSortAndVerifyOffers();

            Log.InfoFormat("OFFERS : FOUND {0} OFFER(S) IN CONFIG", offers.Count);
        }

        /// <summary>
        /// A duplicate id discards every package read so far and stops, leaving the dictionary
        /// empty; any offer with groups then fails verification.
        /// </summary>
        private void UpdatePackages(JSONNode packageData)
        {
            var offerPackages = packageData.ToList<OfferPackageData>(node => new OfferPackageData(node), "{0}");

            packages.Clear();
            foreach (var offerPackage in offerPackages)
            {
                if (!packages.ContainsKey(offerPackage.id))
                {
                    packages[offerPackage.id] = offerPackage;
                }
                else
                {
                    Log.ErrorFormat("OFFERS : FAILED TO READ PACKAGES, DUPLICATE PACKAGE ID = {0}", offerPackage.id);
                    packages.Clear();
                    break;
                }
            }
        }

        private void CleanSortAndVerifyOffers()
        {
            // clean out inactive offers, sort all offers and run simple verification
            offers = offers.Where(x => x.active).ToList();
            offers.Sort((x, y) => x.start.CompareTo(y.start));

            // Each offer is checked only against the end of the offer just before it. Starting
            // exactly at that end passes, while starting one second earlier fails.
            var verifiedEnd = DateTime.MinValue;
            var verificationSuccessful = true;
            foreach (var offer in offers)
            {
                Log.DebugFormat("OFFERS : VERYFING OFFER {0} START = {1} END = {2}", offer.id, offer.start, offer.end);

                if (offer.start < verifiedEnd)
                {
                    Log.ErrorFormat("OFFERS : FAILED VERIFICATION FOR OFFER ID {0} STARTING {1} > {2}", offer.id, offer.start, verifiedEnd);
                    verificationSuccessful = false;
                    break;
                }

                // The break here leaves only the group loop; the check below carries the failure
                // out of the offer loop.
                foreach (var group in offer.groups)
                {
                    if (!packages.ContainsKey(group.packageId))
                    {
                        Log.ErrorFormat("OFFERS : REQUIRED PACKAGE MISSING {0}", group.packageId);
                        verificationSuccessful = false;
                        break;
                    }
                }

                if (!verificationSuccessful)
                {
                    break;
                }

                verifiedEnd = offer.end;
            }

            if (!verificationSuccessful)
            {
                Log.Error("OFFERS : VERIFICATION FAILED -> CLEARING OFFERS", string.Empty);
                offers.Clear();
            }
        }
    }
}
