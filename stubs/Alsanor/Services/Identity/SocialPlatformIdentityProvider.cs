// Stand-in for the maker's identity provider of the phone's social platform (Alsanor.Services.Identity): the passport of the player Unity's Social.localUser signs in.
using Alsanor.Lambda.Control.Monad;
using UnityEngine;

namespace Alsanor.Services.Identity
{
    public class SocialPlatformIdentityProvider : IIdentityProvider
    {
        public string Id
        {
            get { return "google_play"; }
        }

        // Nothing when the platform's sign-in fails.
        public void Authenticate(AuthenticationResultHandler resultHandler)
        {
            Social.localUser.Authenticate(success =>
            {
                Identity identity = success ? new Identity
                {
                    IdentityProvider = this,
                    Passport = new Passport { UserId = Social.localUser.id, UserName = Social.localUser.userName, ProviderId = Id }
                } : null;
                resultHandler(Maybe.Return<Identity>(identity));
            });
        }
    }
}
