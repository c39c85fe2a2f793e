// Stand-in for the maker's SBS back-end client (Alsanor.Services.SBS): sign-in answers locally with a fixed local user, and no request ever reaches a server.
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

        public static void Init(string gameId, bool useCache, string clientVersion)
        {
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

        // No server has ever answered, so there is no server time.
        public static DateTime LastResponseTimestamp
        {
            get { return DateTime.MinValue; }
        }

        public static long LastResponseBootTime
        {
            get { return 0; }
        }

        public static DateTime LastResponseDeviceTimeUtc
        {
            get { return DateTime.MinValue; }
        }

        public static class Authentication
        {
            // Succeeds at once with the local user.
            public static Promise<bool> AuthenticateAsync(int timeoutSeconds)
            {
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
