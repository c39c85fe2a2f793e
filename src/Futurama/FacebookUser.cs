#if UNITY_MONO
using UnityEngine;
#else
#endif

using System.Collections.Generic;
using Substance.Collections.Immutable;

namespace Alsanor.Futurama{
    public class FacebookUser : UserBase, IFacebookUser
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FacebookUser"/> class.
        /// </summary>
        public FacebookUser ()
        {
            requestTimers = new Dictionary<string, int>();
        }

        public FacebookUser (string facebookId)
        {
            this.facebookId = facebookId;
            requestTimers = new Dictionary<string, int>();
        }

        /// <summary>
        /// Gets or sets the facebook identifier.
        /// </summary>
        /// <value>The facebook identifier.</value>
        public string facebookId{ get; set; }

        public string name { get; set; }

        public bool isPlayingGame {get;set;}
        public bool isLocalPlayer {get;set;}

        public Dictionary<string, int> requestTimers { get; set; }

        public string imageId {
            get { return "fb" + facebookId; }
        }

        public void SetRequestTimer(string requestType) {
            requestTimers[requestType] = ThreadSafe.Time.EpochTime();
        }

        public int GetRequestTimer(string requestType) {
            int requestTimer = 0;
            requestTimers.TryGetValue(requestType, out requestTimer);

            return requestTimer;
        }
    }
}
