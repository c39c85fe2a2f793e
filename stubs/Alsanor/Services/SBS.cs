// Stand-in for the maker's SBS back-end client (Alsanor.Services.SBS): sign-in answers locally with a fixed local user, no request ever reaches a server, and each answer of the local stand-ins carries the time it was given, as a server's response would.
using System;
using Alsanor.Services.ConfigService;
using Alsanor.Services.KeyValueStore;
using Promises;
using UserContext = Alsanor.Services.Authentication.UserContext;

namespace Alsanor.Services
{
    public static class SBS
    {
        public const string LOCAL_USER_ID = "local-user";

        private static readonly SbsConfigService _configService = new SbsConfigService();
        private static readonly SbsKeyValueStore _keyValueStore = new SbsKeyValueStore();

        private static DateTime _lastResponseTimestamp = DateTime.MinValue;
        private static long _lastResponseBootTime;
        private static DateTime _lastResponseDeviceTimeUtc = DateTime.MinValue;

        // A new client has had no answer yet.
        public static void Init(string gameId, bool useCache, string clientVersion)
        {
            _lastResponseTimestamp = DateTime.MinValue;
            _lastResponseBootTime = 0;
            _lastResponseDeviceTimeUtc = DateTime.MinValue;
        }

        // An answer came: the server's time it carries (the stand-in server's clock is this machine's,
        // with the time the host program lets pass), with the device's boot time and clock when it came.
        internal static void RecordResponse()
        {
            _lastResponseTimestamp = Alsanor.ThreadSafe.Time.UtcNow();
            _lastResponseBootTime = Alsanor.ThreadSafe.NativeHelpers.GetBootTime();
            _lastResponseDeviceTimeUtc = Alsanor.ThreadSafe.Time.UtcNow();
        }

        public static SbsConfigService GetConfigService()
        {
            return _configService;
        }

        public static SbsKeyValueStore KeyValueStore
        {
            get { return _keyValueStore; }
        }

        public static void ClearRequestCache()
        {
            RequestCache.Clear();
        }

        // The last answer's server time; MinValue before any answer.
        public static DateTime LastResponseTimestamp
        {
            get { return _lastResponseTimestamp; }
        }

        public static long LastResponseBootTime
        {
            get { return _lastResponseBootTime; }
        }

        public static DateTime LastResponseDeviceTimeUtc
        {
            get { return _lastResponseDeviceTimeUtc; }
        }

        public static class Authentication
        {
            // Succeeds at once with the local user.
            public static Promise<bool> AuthenticateAsync(int timeoutSeconds)
            {
                RecordResponse();
                var deferred = new Deferred<bool>();
                deferred.Fulfill(true);
                return deferred.promise;
            }

            public static UserContext GetUserContext()
            {
                return new UserContext(LOCAL_USER_ID, DeviceInfo.DeviceId.uniqueIdentifier);
            }
        }
    }

    // Cache of server answers: nothing is ever requested, so nothing is cached.
    public static class RequestCache
    {
        public static void Clear()
        {
        }
    }
}
