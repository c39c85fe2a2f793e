using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Facebook.MiniJSON;
using Facebook.Unity;

namespace Alsanor.Futurama {
	// Gere Faceboook requests. 
	public class FacebookRequestSubService : FacebookSubService {
		/// <summary>
		/// Seconds between pulls, measured against the currentTime that is passed to Update.
		/// </summary>
		const float PULL_REQUEST_INTERVALL = 31f; // About 30 seconds
		/// <summary>
		/// Flush never puts more than this many recipient ids into one AppRequest call.
		/// </summary>
		const int MAX_REQUESTS_PER_CALL = 50; // it's 60 but just to be safe

		// Needed to track request the player sent
		TrackingService _trackingService;

		/// <summary>
		/// Holds the type of each AppRequest in the order it was sent. TrackRequest takes the
		/// oldest entry only when a result carries both a request id and recipients.
		/// </summary>
		readonly Queue<string> _sendRequestsType = new Queue<string>();

		// We need to keep requests that are not yet completed (user data is not yet downloaded) 
		// so we don't download an already ongoing download when it get's deeplinked
		readonly Dictionary<string, FBRequest> _allRequests = new Dictionary<string, FBRequest>();
		// Keep the complete requests in here
		readonly IList<FBRequest> _availableRequests = new List<FBRequest>();
		public IList<FBRequest> availableRequests {
			get { return _availableRequests; }
		}

		/// <summary>
		/// Pending requests grouped by type. Flush sends them and then empties this.
		/// </summary>
		readonly IDictionary<string, FBRequestData> _requestCache = new Dictionary<string, FBRequestData>();

		bool _active = false;
		float _nextPullRequests = 0f;

		class FBRequestData {
			public FBRequestData() {
				to = new List<string>();
			}

			public string title { get; set; }
			public string message { get; set; }
			public List<string> to { get; private set; }
			public IDictionary<string, object> data { get; set; }
		}
		
		/// <summary>
		/// An empty default handler lets the event be raised without a null check.
		/// </summary>
		public event System.Action onRequestsUpdate = () => { };

		public FacebookRequestSubService(FacebookService facebookService, TrackingService trackingService) : base(facebookService) {
			_trackingService = trackingService;

			// Update does not pull until a login has happened.
			_facebookService.onLogin += () => {
				_active = true;
			};

			_facebookService.onLogout += OnLogout;
		}

		/// <summary>
		/// Add app requests to the pending request cache, grouped by type.
		/// </summary>
		public void EnqueueAppRequest(string type, string to, string title, string message, IDictionary<string, object> data = null) {
			EnqueueAppRequest(type, new string[] { to }, title, message, data);
		}

		/// <summary>
		/// Title, message and data come from the first call for a type. Later calls for that type
		/// only add recipients, and duplicate recipients are kept.
		/// </summary>
		public void EnqueueAppRequest(string type, string[] to, string title, string message, IDictionary<string, object> data = null) {
			FBRequestData requestData;
			if(!_requestCache.TryGetValue(type, out requestData)) { // Create new
				_requestCache[type] = requestData = new FBRequestData();
				requestData.title = title;
				requestData.message = message;
				requestData.data = data;
			}

			requestData.to.AddRange(to);
		}

		public void Flush() {
			
			foreach(KeyValuePair<string, FBRequestData> pair in _requestCache) {
				FBRequestData request = pair.Value;
				string[] toAll = request.to.ToArray();
				// Batch up requests so we don't exceed the max lenght
				for(var i = 0; i < toAll.Length; i+=MAX_REQUESTS_PER_CALL) {
					// Example: 120 recipients are sent as batches at i = 0, 50 and 100, holding
					// 50, 50 and 20 ids.
					int numReceiver = (i + MAX_REQUESTS_PER_CALL) >= toAll.Length  ? toAll.Length - i : MAX_REQUESTS_PER_CALL;

					string[] to = new string[numReceiver];
					System.Array.Copy(toAll, i, to, 0, numReceiver);

					// Implementation here: https://developers.facebook.com/docs/games/services/announcing-bulk-notify#send
					SendAppRequest(request.title, request.message, request.data, to);
				}
			}

			// Clearing here means a second Flush does not send the same requests again.
			_requestCache.Clear();
		}
			
		void SendAppRequest(string title, string message, IDictionary<string, object> data = null, string[] to = null) {

			// Track requests send to friends
			string type = "unknown";
			// The tracked type falls back to "unknown" when data has no "type" key.
			if(data != null && data.ContainsKey("type")) {
				type = data["type"].ToString();
			}
			// One entry is queued per call, so 120 recipients of one type queue three entries.
			_sendRequestsType.Enqueue(type);

			// When there is no data, an empty string is sent instead of JSON.
			var jsonData = data == null ? string.Empty : Json.Serialize(data);
			FB.AppRequest(
				message: message,
				to: to,
				filters: null,
				excludeIds: null,
				maxRecipients: null,
				data: jsonData,
				title: title,
				callback: OnAppRequestCompleted
			);
		}

		public FBRequest GetFacebookRequest(string id) {
			for(int i = 0; i < availableRequestCount; i++) {
				var request = _availableRequests[i];
				if(request.id == id) {
					return request;
				}
			}
			return null;
		}

		/// <summary>
		/// The request is removed locally and listeners are notified before the Graph delete is
		/// issued. The delete result is not examined.
		/// </summary>
		public void DeleteRequest(string id) {
			for(int i = 0; i < availableRequestCount; i++) {
				var request = _availableRequests[i];
				if(request.id == id) {
					_availableRequests.RemoveAt(i);
					onRequestsUpdate();
					FB.API("/" + id, HttpMethod.DELETE, OnRequestDeleted);
					break;
				}
			}
		}

		void OnAppRequestCompleted(IAppRequestResult result) {
			if(_trackingService != null) {
				TrackRequest(result);
			}
		}
		void TrackRequest(IResult result) {

			if(result != null && result.Error == null && result.RawResult != null) {
				JSONNode rawDict = JSON.Deserialize(result.RawResult);
				if(rawDict != null && rawDict.HasKey("request") && rawDict.HasKey("to") && _sendRequestsType.Count > 0) {

					var to = new List<string>();
					var list = rawDict.GetCollection("to");
					// "to" may arrive as a list or as a single value.
					if(list != null) {
						for(int i = 0, cnt = list.Count; i < cnt; i++) {
							var dict = list[i];
							to.Add(dict.AsString());
						}
					} else {
						to.Add(rawDict.GetString("to"));
					}

					// Check for request type
					var requestType = _sendRequestsType.Dequeue().ToLower();
					_trackingService.TrackFacebookRequestsSend(requestType, string.Join(",", to.ToArray()), rawDict.GetString("request"), to.Count);
				}
			}
		}

		// Pull all requests available for this user from facebook
		void PullRequests() {
			Log.Info("FACEBOOK : PULLING REQUESTS");
			FB.API("/me/apprequests?fields=data,id,created_time,from.fields(id,first_name)", HttpMethod.GET, OnPullRequestsComplete);
		}

		void OnPullRequestsComplete(IGraphResult result) {

			if(result.Error != null) {
				Log.Info("Could not fetch Facebook requests " + result.Error);
				return;
			}

			var dictionary = result.ResultDictionary;
			// This assumes a successful result always contains a "data" list.
			var data = (IList)dictionary["data"];

			bool requestsUpdated = false;

			for(int i = 0, cnt = data.Count; i < cnt; i++) {
				var dict = (IDictionary)data[i];
				var requestId = (string)dict["id"];

				// Ids already in _allRequests are skipped. That covers completed requests (stored
				// as null) and requests whose deep-link fetch is still running.
				if(!_allRequests.ContainsKey(requestId)) {
					FBRequest request = new FBRequest(requestId);
					requestsUpdated |= CompleteRequest(request, (Dictionary<string, object>)dict);
				}
			}

			if(requestsUpdated) {
				onRequestsUpdate();
			}

			Log.Info("FACEBOOK : FETCHED REQUESTS " + data.Count + " / " + _allRequests.Count);
		}

		/// <summary>
		/// Binds the incoming data from facebook to our custom request
		/// </summary>
		/// <returns>Is the result usefull for us</returns>
		bool CompleteRequest(FBRequest fbRequest, IDictionary<string, object> data) {
			bool hasChanged = false;

			fbRequest.content = data;

			// React only on requests we are interested in. This way we can build deeplinks into the game.
			if(IsKnownRequestType(fbRequest)) {
				// Set to null to indicate that request data is downloaded and it won't need a followup pull
				_allRequests[fbRequest.id] = null;

				_availableRequests.Add(fbRequest);
				hasChanged = true;
			}

			return hasChanged;
		}

		bool IsKnownRequestType(FBRequest request) {
			bool known = false;
			foreach(var type in FBRequestType.all) {
				// This is a substring match: a type that contains any known type counts as known.
				if(request.type.Contains(type)) {
					known = true;
					break;
				}
			}
			return known;
		}

		void OnRequestDeleted(IGraphResult result) {

		}

		void OnDeepLinkReceived(IGraphResult result) {
			var queryParams = ParseDeepLinkURL(result.RawResult);

			if(queryParams != null) {
				var sep = new string[] { "%2C" };
				// request_ids are separated by the URL-encoded comma "%2C".
				var requestIDs = queryParams["request_ids"].Split(sep, System.StringSplitOptions.RemoveEmptyEntries);
				foreach(var requestId in requestIDs) {
					if(!_allRequests.ContainsKey(requestId)) {
						var request = new FBRequest(requestId);
						// The id is stored before the fetch, so a repeated deep link or a pull
						// does not start a second download for it.
						_allRequests[requestId] = request;
						FB.API("/" + requestId, HttpMethod.GET, OnDeeplLinkRequestDataComplete);
					}
				}
			}
		}

		// https://developers.facebook.com/docs/sharing/webdialogs#parsinglink
		Dictionary<string, string> ParseDeepLinkURL(string url) {
			// Returns null when there is no '?'. Values are not URL-decoded.
			int startPos = url.IndexOf("?");
			if(startPos >= 0) {
				string urlQuery = url.Substring(startPos + 1);
				string[] keyValuePairs = urlQuery.Split('&');
				var queryParams = new Dictionary<string, string>();

				foreach(var pair in keyValuePairs) {
					string[] keyValue = pair.Split('=');
					queryParams[keyValue[0]] = keyValue[1];
				}

				return queryParams;
			}

			return null;
		}

		void OnDeeplLinkRequestDataComplete(IGraphResult result) {
			var dictionary = result.ResultDictionary;
			var id = (string)dictionary["id"];
			// Expects the id to have been stored by OnDeepLinkReceived.
			var request = _allRequests[id];
			CompleteRequest(request, dictionary);

			// Update regardless if we know the request type because we need to remove it from the incoming request lists
			onRequestsUpdate();
		}

		/// <summary>
		/// Drops all state and stops pulling until the next login. _nextPullRequests is kept.
		/// </summary>
		void OnLogout() {
			_allRequests.Clear();
			_availableRequests.Clear();
			_requestCache.Clear();
			_sendRequestsType.Clear();
			_active = false;
		}

		public int availableRequestCount {
			get { return availableRequests.Count; }
		}

		public override void Update(float currentTime) {
			// _nextPullRequests starts at 0, so the first active Update pulls at once.
			if(_active && currentTime > _nextPullRequests) {
				PullRequests();
				_nextPullRequests = currentTime + PULL_REQUEST_INTERVALL;
			}
		}
	}
}
