// Stand-in for UnityEngine.SocialPlatforms (Unity engine): the local player of the phone's platform account (Game Center, Google Play Games), signed in at once, locally.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }

        string userName { get; }

        void Authenticate(Action<bool> callback);
    }

    // The phone's account: "local-player" until the start signs another one in (SignIn).
    public class LocalUser : ILocalUser
    {
        public string id { get; private set; } = "local-player";

        public string userName { get; private set; } = "Player";

        public void Authenticate(Action<bool> callback)
        {
            callback(true);
        }

        public void SignIn(string newId, string newUserName)
        {
            id = newId;
            userName = newUserName;
        }
    }
}
