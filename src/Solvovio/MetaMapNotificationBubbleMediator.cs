/*
 * Shows a notification bubble on the meta map once the current world is mastered, until the map
 * has been opened for that world. The mediator subscribes to the view's open event before the base
 * registration and then sets the bubble's initial state. Opening the map on a mastered world
 * stores a per-world marker, saves the user and refreshes the bubble, which then stays hidden for
 * that world.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using TMPro;
using Alsanor.Solvovio;
using Alsanor.Lambda.Storage;
using Alsanor.Foundation.Json;
using Alsanor.Lambda.Network;
using Alsanor.Strange.Mediators;

namespace Alsanor.Solvovio
{
    public class MetaMapNotificationBubbleMediator : Mediator<IMetaMapNotificationBubbleView>
    {
        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        public override void OnRegister()
        {
            view.onMetaMapOpen += OnMetaMapOpen;

            base.OnRegister();
            RefreshView();
        }

        public override void OnRemove()
        {
            view.onMetaMapOpen -= OnMetaMapOpen;

            base.OnRemove();
        }

        void OnMetaMapOpen()
        {
            // Opening the map before the world is mastered stores nothing, so the bubble can still
            // appear once mastery is reached.
            if (user.HasMasteredWorld(levelDataProvider.currentWorldIndex))
            {
                user.progressMarkers.Add(GetCurrentId());

                saveUser.Dispatch(true);

                RefreshView();
            }
        }

        void RefreshView()
        {
            // The bubble is shown only while the world is mastered and its marker is not yet set.
            view.SetNotification(user.HasMasteredWorld(levelDataProvider.currentWorldIndex) && !user.progressMarkers.IsSet(GetCurrentId()));
        }

        string GetCurrentId()
        {
            // Marker key per world, for example world 3 gives "mmnb3".
            return "mmnb" + levelDataProvider.currentWorldIndex;
        }
    }
}
