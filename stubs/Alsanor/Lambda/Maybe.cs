// Stand-in for the maker's functional helpers (Alsanor.Lambda.Control.Monad): Maybe, a value that may be missing.
namespace Alsanor.Lambda.Control.Monad
{
    public static class Maybe
    {
        public static Maybe<T> Just<T>(T value)
        {
            return new Maybe<T>(value, true);
        }

        // A null value gives Nothing.
        public static Maybe<T> Return<T>(T value)
        {
            return new Maybe<T>(value, value != null);
        }
    }

    public class Maybe<T>
    {
        private readonly T _value;
        private readonly bool _hasValue;

        internal Maybe(T value, bool hasValue)
        {
            _value = value;
            _hasValue = hasValue;
        }

        public T ValueOr(T fallback)
        {
            return _hasValue ? _value : fallback;
        }
    }
}
