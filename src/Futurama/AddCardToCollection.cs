/*
 * Records a newly obtained card for the user and reports when that card completes its collection.
 * Execute looks up the card's collection, adds the card id to the user's unlocked cards and logs
 * the result. When IsCompleted reports the collection complete, TrackCompletion dispatches a
 * tracking payload tagged Complete with the collection id.
 */
using System.Collections.Generic;
using Dradeto.Game.BoardGame.Commands;
using strange.extensions.command.impl;
using Alsanor.Coroutines;
using UnityEngine;
using Collection = Alsanor.Futurama.Collection;

namespace Alsanor.Futurama
{
    public class AddCardToCollection : Command
    {

        [Inject]
        public Collection.Card card { get; set; }

        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public TrackCollectionsSignal trackCollectionsSignal { get; set; }

        public override void Execute()
        {
            Collection collectionForCard = collections.GetCollection(card.collection);
            user.collectionsData.AddUnlockedCard(card.id);
            // This check runs after AddUnlockedCard, so the card just added counts toward
            // completion, and the call that adds the last card can report it.
            bool collectionCompleted = collections.IsCompleted(user.collectionsData.unlockedCards, collectionForCard);

            Log.Info("Add Card: " + card.id + " to Collection: " + collectionForCard.id + ". Is Complete: " + collectionCompleted);

            if (collectionCompleted)
            {
                TrackCompletion(collectionForCard.id);
            }
        }

        private void TrackCompletion(string completedCollectionId)
        {
            var trackingData = new TrackingCall.CollectionsData { data = new Dictionary<string, object> { { "type", "Complete" }, { "st1", completedCollectionId } }, completedCollection = true };
            trackCollectionsSignal.Dispatch(trackingData);
        }
    }
}
