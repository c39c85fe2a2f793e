/*
 * Offer catalogue: Update takes offer and package JSON, GetOffer returns one from the time, the
 * user's highest world and level and an offer history count map, GetPackage looks up by product
 * id, and Clear is offered as well.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    public interface IOffers
    {
        OfferData currentOffer { get; set; }
        OfferPackageData currentPackage { get; set; }        
        bool offerAvailable { get; }
        List<OfferData> offers { get; }
        Dictionary<string, OfferPackageData> packages { get; }

        void Clear();
        OfferData GetOffer(DateTime nowUTC, WorldLevelPair userHighestWorldLevel, Dictionary<string, int> offerHistory);
        OfferPackageData GetPackage(string productId);        
        void Update(JSONNode offerData, JSONNode packageData);        
    }
}
