// Stand-in for the maker's social identity layer (Alsanor.Services.Identity): passports, identity providers and identity conflicts, resolved locally.
using System;
using System.Collections.Generic;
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

    // The back end's record of the passport each SBS state is linked to, kept locally in memory.
    // Validation checks the provider's identity against the state's passport: none is
    // NoPrimaryIdentity, the first one is linked (IdentityVerifiedFirstTime), the linked one is
    // IdentityVerified, and another one, which no state holds here, is an OldIdStateVsNewId
    // conflict. No other state is known locally, so a conflict never names a new state.
    public class IdentityRecords
    {
        private readonly Dictionary<string, Passport> _passports = new Dictionary<string, Passport>();

        public void Validate(string stateId, IIdentityProvider provider, Action<IdentityResult> onResult,
            Action<IdentityConflictWithContinuation> onConflict)
        {
            provider.Authenticate(identity =>
            {
                Identity found = identity.ValueOr(null);
                Passport linked;
                _passports.TryGetValue(stateId, out linked);
                if (found == null)
                {
                    onResult(IdentityResult.NoPrimaryIdentity);
                }
                else if (linked == null)
                {
                    Link(stateId, found.Passport);
                    onResult(IdentityResult.IdentityVerifiedFirstTime);
                }
                else if (linked.ProviderId == found.Passport.ProviderId && linked.UserId == found.Passport.UserId)
                {
                    onResult(IdentityResult.IdentityVerified);
                }
                else
                {
                    onConflict(new IdentityConflictWithContinuation(ConflictType.OldIdStateVsNewId, Maybe.Just(stateId),
                        Maybe.Just(linked), found.Passport, Maybe.Return<string>(null)));
                }
            });
        }

        public void Link(string stateId, Passport passport)
        {
            _passports[stateId] = passport;
        }
    }
}
