/*
 * Identity provider that stores an identity locally: SetPassport builds one under the fixed id
 * game_center, and Authenticate hands it to the handler synchronously.
 */
using Alsanor.Lambda.Control.Monad;
using Alsanor.Services.Identity;

namespace Alsanor.Futurama
{
    public class DummyIdentityProvider : IIdentityProvider
    {
        private global::Alsanor.Services.Identity.Identity _identity;

        /// <summary>
        /// Each call replaces the previous identity. If this has not been called, Authenticate
        /// passes the unset field.
        /// </summary>
        public void SetPassport(string userId, string userName)
        {
            _identity = new global::Alsanor.Services.Identity.Identity
            {
                IdentityProvider = this,
                Passport = new Passport
                {
                    UserId = userId,
                    UserName = userName,
                    ProviderId = Id
                }
            };
        }

        public string Id
        {
            get { return "game_center"; }
        }

        public void Authenticate(AuthenticationResultHandler resultHandler)
        {
            resultHandler(Maybe.Return<global::Alsanor.Services.Identity.Identity>(_identity));
        }
    }
}
