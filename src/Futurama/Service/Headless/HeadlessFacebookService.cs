/*
 * Social service with no network. Login and Logout raise onLogin and onLogout at once, without
 * changing any state. Score lookups return a new empty list, and persistence does nothing. The
 * injected login signal can be set from outside, but nothing here reads it.
 */
using System.Collections.Generic;
using Alsanor.Futurama;
using Alsanor.Futurama.Service;
using Alsanor.Strange.SignalCommandBinding;

namespace Alsanor.Futurama.Service.Headless
{
    /// <summary>
    /// Social service with no network. State is always LoggedIn, the user id and name are empty,
    /// the counts are zero, no friend has a score, and every other list and sub-service is null.
    /// </summary>
    public class HeadlessFacebookService : IFacebookService
    {
        public HeadlessFacebookService()
        {
        }

        /// <summary>
        /// Both events start with an empty handler, so Login and Logout can invoke them without a
        /// null check even when no one has subscribed.
        /// </summary>
        public event System.Action onLogin = () => { };
        public event System.Action onLogout = () => { };

        /// <summary>
        /// Only the setter is public; the class keeps the value but never reads it.
        /// </summary>
        public HandleFacebookLoginSignal handleFacebookLoginSignal { private get; set; }

        /// <summary>
        /// Handlers run synchronously inside this call, while state keeps reporting LoggedIn.
        /// </summary>
        public void Login()
        {
            onLogin();
        }

        public void Logout()
        {
            onLogout();
        }

        /// <summary>
        /// Returns a new empty list on each call, whatever the world and level, so callers may
        /// change it.
        /// </summary>
        public List<FacebookUser> GetUsersWithScoresForLevel(int worldIndex, int levelIndex)
        {
            return new List<FacebookUser>();
        }

        public void SavePersistentData() {}

        public FacebookState state
        {
            get
            {
                return FacebookState.LoggedIn;
            }
        }

        public string userId
        {
            get
            {
                return string.Empty;
            }
        }

        public string userName
        {
            get
            {
                return string.Empty;
            }
        }

        public int friendsAmount
        {
            get
            {
                return 0;
            }
        }

        public int friendsPlayingAmount
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Unlike the score lookup, this is null rather than empty, so callers must check for null.
        /// </summary>
        public List<FacebookUser> usersPlayingGame
        {
            get
            {
                return null;
            }
        }

        public List<FacebookUser> friendsNotPlaying
        {
            get
            {
                return null;
            }
        }

        public FacebookBasicDataSubService basicDataService
        {
            get
            {
                return null;
            }
        }

        public FacebookFriendScoresSubService friendScoresService
        {
            get
            {
                return null;
            }
        }

        public FacebookImageService imageService
        {
            get
            {
                return null;
            }
        }

        public FacebookRequestSubService requestService
        {
            get
            {
                return null;
            }
        }

        public FacebookMFSSubService mfsService
        {
            get
            {
                return null;
            }
        }
    }

}
