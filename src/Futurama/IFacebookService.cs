/*
 * Pairs Login and Logout with onLogin and onLogout events and a FacebookState. It exposes
 * sub-services for basic data, friend scores, images, requests and MFS. It lists and counts
 * playing and non-playing friends, returns users with scores for a world and level, and saves
 * persistent data on request.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public interface IFacebookService
    {
        event Action onLogin;
        event Action onLogout;    

        /// <summary>
        /// A write-only slot for the login handler signal, so the signal is pushed in and never
        /// read back here.
        /// </summary>
        HandleFacebookLoginSignal handleFacebookLoginSignal { set; }

        FacebookState state { get; }
        string userId { get; }
        string userName { get; }

        int friendsAmount { get; }
        int friendsPlayingAmount { get; }
        List<FacebookUser> usersPlayingGame { get; }
        List<FacebookUser> friendsNotPlaying { get; }

        FacebookBasicDataSubService basicDataService { get; }
        FacebookFriendScoresSubService friendScoresService { get; }
        FacebookImageService imageService { get; }
        FacebookRequestSubService requestService { get; }
        FacebookMFSSubService mfsService { get; }

        void Login();
        void Logout();

        List<FacebookUser> GetUsersWithScoresForLevel(int worldIndex, int levelIndex);

        void SavePersistentData();
    }
}
