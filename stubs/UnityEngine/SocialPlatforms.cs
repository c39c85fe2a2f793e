// Stand-in for UnityEngine.SocialPlatforms (Unity engine): the local player of the phone's platform account (Game Center, Google Play Games), signed in at once, locally.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }

        string userName { get; }

        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    // The phone's account: "local-player" until the start signs another one in (SignIn).
    public class LocalUser : ILocalUser
    {
        public string id { get; private set; } = "local-player";

        public string userName { get; private set; } = "Player";

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void SignIn(string newId, string newUserName)
        {
            id = newId;
            userName = newUserName;
            authenticated = false;
        }
    }
}
