/*
 * Read-write request settings: a type string, a parameter dictionary, users to ignore and whether
 * to include users already playing, plus Reset.
 */
using System.Collections.Generic;
using Entitas.Unity;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public interface IMFS
    {
        string type { get; set; }
        Dictionary<string, object> parameters { get; set; }
        List<FacebookUser> ignoreUsers {get; set;}
        bool includeUsersPlayingGame { get; set; }

        void Reset();
    }
}
