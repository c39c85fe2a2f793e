/*
 * Awake resets the session, loads the stored request timers and builds the sub-services before any
 * login can happen, since the basic-data sub-service subscribes to onLogin in its constructor. A
 * successful login raises onLogin, which starts the friend fetch. SetFriends then gives each
 * friend its stored timers, and SavePersistentData copies them back and writes the file. Logout
 * clears the session but leaves the stored timers as they are.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Facebook.Unity;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The player's Facebook session: login state, the player's id and name, the friend lists and
    /// the sub-services, which it drives each frame. The request block times of the friends are
    /// kept in a file in secure storage.
    /// </summary>
    public class FacebookService : MonoBehaviour, IFacebookService
    {
        const string PERSISTENT_DATA_FILENAME = "facebookPersistentData";

        class FacebookServiceData
        {
            public FacebookServiceData()
            {
                // The outer key is a friend's Facebook id and the inner key a request type; each
                // inner dictionary is the friend's own requestTimers object, shared by reference.
                requestTimers = new Dictionary<string, Dictionary<string, int>>();
            }

            public Dictionary<string, Dictionary<string, int>> requestTimers { get; set; }
        }

        /// <summary>
        /// Starting with empty delegates lets onLogin() and onLogout() be invoked without a null
        /// check, even when nothing subscribed.
        /// </summary>
        public event Action onLogin = () => { };
        public event Action onLogout = () => { };

        public HandleFacebookLoginSignal handleFacebookLoginSignal { private get; set; }

        public FacebookState state { get; private set; }
        public string userId { get; private set; }
        public string userName { get; private set; }

        public int friendsAmount
        {
            get { return usersPlayingGame.Count + friendsNotPlaying.Count; }
        }

        public int friendsPlayingAmount
        {
            get { return usersPlayingGame.Count; }
        }

        public List<FacebookUser> usersPlayingGame { get; private set; }
        public List<FacebookUser> friendsNotPlaying { get; private set; }

        public FacebookBasicDataSubService basicDataService { get; private set; }
        public FacebookFriendScoresSubService friendScoresService { get; private set; }
        public FacebookImageService imageService { get; private set; }
        public FacebookRequestSubService requestService { get; private set; }
        public FacebookMFSSubService mfsService { get; private set; }

        PersistentData<FacebookServiceData> _persistentData;
        FacebookSubService[] _subServices;

        void Awake()
        {
            state = FacebookState.LoggedOut;
            userId = string.Empty;
            userName = string.Empty;
            usersPlayingGame = new List<FacebookUser>();
            friendsNotPlaying = new List<FacebookUser>();

            _persistentData = new PersistentData<FacebookServiceData>(Path.Combine(StoragePaths.SecureStoragePath, PERSISTENT_DATA_FILENAME));
            _persistentData.Load();

            basicDataService = new FacebookBasicDataSubService(this);
            friendScoresService = new FacebookFriendScoresSubService(this);
            imageService = new FacebookImageService();
            // GetComponent returns null when this GameObject has no TrackingService.
            requestService = new FacebookRequestSubService(this, GetComponent<TrackingService>());
            mfsService = new FacebookMFSSubService(this);
            // imageService is left out because it is not a FacebookSubService and has no Update.
            _subServices = new FacebookSubService[] { basicDataService, friendScoresService, requestService, mfsService };
        }

        void Update()
        {
            foreach (var subService in _subServices)
            {
                // Time.time is seconds since the app started, not the epoch time used for request
                // block times.
                subService.Update(Time.time);
            }
        }

        public void Login()
        {
            // Only LoggedOut proceeds, so a second call while a login is pending or done does
            // nothing.
            if (state != FacebookState.LoggedOut)
            {
                return;
            }

            Log.Info("FACEBOOK : LOGGING IN ...");
            state = FacebookState.LoggingIn;
            FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, OnLoginResult);
        }

        void OnLoginResult(ILoginResult result)
        {
            // A cancelled dialog counts as a failure and returns to LoggedOut, so Login can be
            // called again.
            if (result.Error != null || result.Cancelled)
            {
                Log.Info("FACEBOOK : LOGIN FAILED " + result.Error);
                state = FacebookState.LoggedOut;
                return;
            }

            Log.Info("FACEBOOK : LOGGED IN");
            state = FacebookState.LoggedIn;
            // Listeners run while the Graph calls are still in flight; the user and the friends
            // arrive later, in the sub-service's callbacks.
            onLogin();
            if (handleFacebookLoginSignal != null)
            {
                handleFacebookLoginSignal.Dispatch();
            }
        }

        public void Logout()
        {
            FB.LogOut();
            state = FacebookState.LoggedOut;
            userId = string.Empty;
            userName = string.Empty;
            // The lists are cleared in place; the timers already saved stay in storage and come
            // back on the next SetFriends.
            usersPlayingGame.Clear();
            friendsNotPlaying.Clear();
            onLogout();
        }

        /// <summary>
        /// Friends playing the game who have a score for this level.
        /// </summary>
        public List<FacebookUser> GetUsersWithScoresForLevel(int worldIndex, int levelIndex)
        {
            return usersPlayingGame.FindAll(user => user.HasScore(worldIndex, levelIndex));
        }

        public void SavePersistentData()
        {
            foreach (var friend in usersPlayingGame)
            {
                // The friend's dictionary is shared, not copied, so later timer changes on it
                // reach the stored data. Entries for friends no longer listed are kept.
                _persistentData.data.requestTimers[friend.facebookId] = friend.requestTimers;
            }
            foreach (var friend in friendsNotPlaying)
            {
                _persistentData.data.requestTimers[friend.facebookId] = friend.requestTimers;
            }
            _persistentData.Write();
        }

        internal void SetUser(string id, string name)
        {
            userId = id;
            userName = name;
        }

        /// <summary>
        /// Takes the friend lists fetched after login; each friend gets back its stored request
        /// block times.
        /// </summary>
        internal void SetFriends(List<FacebookUser> playing, List<FacebookUser> notPlaying)
        {
            // The lists are replaced, not merged, so a caller still holding the old lists keeps
            // stale data.
            usersPlayingGame = playing;
            friendsNotPlaying = notPlaying;
            foreach (var friend in usersPlayingGame)
            {
                RestoreRequestTimers(friend);
            }
            foreach (var friend in friendsNotPlaying)
            {
                RestoreRequestTimers(friend);
            }
        }

        void RestoreRequestTimers(FacebookUser friend)
        {
            Dictionary<string, int> timers;
            if (_persistentData.data.requestTimers.TryGetValue(friend.facebookId, out timers))
            {
                // A friend with no stored entry keeps the requestTimers it was created with.
                friend.requestTimers = timers;
            }
        }
    }
}
