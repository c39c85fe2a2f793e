// Stand-in for the maker's analytics client (Alsanor.Tracking): tracked events go nowhere; parameter providers fill the base parameters.
using System;
using System.Collections.Generic;

namespace Alsanor.Tracking
{
    public interface IParameterProvider
    {
        void AddParametersTo(Dictionary<string, object> parameters);
    }

    public static class Tracking
    {
        private static readonly BaseParameters _baseParameters = new BaseParameters();

        public static string sbsUserId { get; set; }

        public static string facebookUserId { get; set; }

        // The tracking SDK would call these when a session starts and ends; there is no SDK
        // session here, so they are only kept.
        public static Func<Dictionary<string, object>, bool> onSessionStart { get; set; }

        public static Action<Dictionary<string, object>> onSessionEnd { get; set; }

        public static IParameterProvider baseParameters
        {
            get { return _baseParameters; }
        }

        public static void Init(string host, bool useTestEnvironment)
        {
        }

        public static void AddParameterProvider(IParameterProvider provider)
        {
            _baseParameters.providers.Add(provider);
        }

        // Nothing is sent: there is no network.
        public static void Track(string eventName, Dictionary<string, object> parameters)
        {
        }

        private class BaseParameters : IParameterProvider
        {
            public readonly List<IParameterProvider> providers = new List<IParameterProvider>();

            public void AddParametersTo(Dictionary<string, object> parameters)
            {
                foreach (IParameterProvider provider in providers)
                {
                    provider.AddParametersTo(parameters);
                }
            }
        }
    }

    public static class Parameters
    {
        public static class OperatingSystem
        {
            public static string version
            {
                get { return System.Environment.OSVersion.VersionString; }
            }
        }
    }

    // Would forward log lines to tracking; nothing is sent.
    public static class TrackingLogReceiver
    {
        public static void Log(global::Log.Level level, string message)
        {
        }
    }
}
