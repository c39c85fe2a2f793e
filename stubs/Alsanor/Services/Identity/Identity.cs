// Stand-in for the maker's social identity layer (Alsanor.Services.Identity): passports, identity providers and identity conflicts, resolved locally.
using System;
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Identity
{
    public enum IdentityResult
    {
        NoPrimaryIdentity,
        IdentityUnverified,
        IdentityVerified,
        IdentityVerifiedFirstTime,
        IdentityChanged,
        IdentityChangedToNew,
        IdentityChangedFromNone,
    }

    public enum ConflictType
    {
        ALL,
        OldIdVsNewId,
        OldIdStateVsNewId,
        OldIdStateVsNewIdState,
        OldStateVsNewIdState,
    }

    public class Passport
    {
        public string UserId { get; set; }

        public string UserName { get; set; }

        public string ProviderId { get; set; }
    }

    public class Identity
    {
        public IIdentityProvider IdentityProvider { get; set; }

        public Passport Passport { get; set; }
    }

    public delegate void AuthenticationResultHandler(Maybe<Identity> identity);

    public interface IIdentityProvider
    {
        string Id { get; }

        void Authenticate(AuthenticationResultHandler resultHandler);
    }

    // The two sides of a conflict: the current state and passport, and the new passport and state.
    public class IdentityConflictWithContinuation
    {
        public IdentityConflictWithContinuation(ConflictType conflictType, Maybe<string> currentStateId,
            Maybe<Passport> currentPassport, Passport newPassport, Maybe<string> newStateId)
        {
            ConflictType = conflictType;
            CurrentPassport = currentPassport;
            NewPassport = newPassport;
            NewStateId = newStateId;
        }

        public ConflictType ConflictType { get; private set; }

        public Maybe<Passport> CurrentPassport { get; private set; }

        public Passport NewPassport { get; private set; }

        public Maybe<string> NewStateId { get; private set; }
    }

    public class IdentityConflict
    {
        private readonly IdentityConflictWithContinuation _conflict;
        private readonly Action<IdentityResult> _continuation;

        public IdentityConflict(IdentityConflictWithContinuation conflict, Action<IdentityResult> continuation)
        {
            _conflict = conflict;
            _continuation = continuation;
        }

        public ConflictType ConflictType
        {
            get { return _conflict.ConflictType; }
        }

        public Maybe<Passport> CurrentPassport
        {
            get { return _conflict.CurrentPassport; }
        }

        public Passport NewPassport
        {
            get { return _conflict.NewPassport; }
        }

        public Maybe<string> NewStateId
        {
            get { return _conflict.NewStateId; }
        }

        // Resolves the conflict with the chosen passport, locally: keeping the current passport
        // verifies it, taking the new one changes the identity.
        public void ContinueWith(Passport passport)
        {
            IdentityResult result;
            if (passport != _conflict.NewPassport)
            {
                result = IdentityResult.IdentityVerified;
            }
            else if (_conflict.ConflictType == ConflictType.OldStateVsNewIdState)
            {
                result = IdentityResult.IdentityChangedFromNone;
            }
            else if (_conflict.ConflictType == ConflictType.OldIdStateVsNewId)
            {
                result = IdentityResult.IdentityChangedToNew;
            }
            else
            {
                result = IdentityResult.IdentityChanged;
            }
            if (_continuation != null)
            {
                _continuation(result);
            }
        }
    }
}
