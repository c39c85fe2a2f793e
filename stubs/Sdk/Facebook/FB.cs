// Stand-in for the Facebook SDK for Unity (Facebook.Unity): login answers at once, locally, with a logged-in local user; every other call answers its callback at once with an error result.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }

    public interface IResult
    {
        string Error { get; }

        string RawResult { get; }
    }

    public interface IGraphResult : IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
        bool Cancelled { get; }
    }

    public static class FB
    {
        private const string NOT_LOGGED_IN = "Not logged in to Facebook";

        /// <summary>
        /// Answers at once with a null error and Cancelled false, so the caller sees a successful
        /// login; the real SDK opens a login dialog first.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (callback != null)
            {
                callback(new ErrorResult(null));
            }
        }

        public static void LogOut()
        {
        }

        /// <summary>
        /// Sends no Graph request: the callback gets the not-logged-in error at once.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (callback != null)
            {
                callback(new ErrorResult(NOT_LOGGED_IN));
            }
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            if (callback != null)
            {
                callback(new ErrorResult(NOT_LOGGED_IN));
            }
        }

        private class ErrorResult : IGraphResult, IAppRequestResult, ILoginResult
        {
            public ErrorResult(string error)
            {
                Error = error;
                RawResult = string.Empty;
                ResultDictionary = new Dictionary<string, object>();
            }

            public string Error { get; private set; }

            public string RawResult { get; private set; }

            public IDictionary<string, object> ResultDictionary { get; private set; }

            public bool Cancelled
            {
                get { return false; }
            }
        }
    }
}
