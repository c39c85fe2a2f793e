/*
 * Builds the inbox list from pending Facebook requests and incomplete command-bucket commands.
 * Each source is grouped by a prefixed type into rows of at most five requests, and the list is
 * rebuilt whenever requests, login state or commands change. When nothing is pending, it offers a
 * row for asking friends for lives, or a login prompt if the player is not logged in. Selecting a
 * row answers the Facebook requests or dispatches the commands, then rebuilds the list.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Localization;
using Alsanor.Services.Identity;
using Alsanor.Services.MobileFriends;
using Alsanor.Services.MobileFriends.FacebookUtility;
using Alsanor.Services.SemanticCommands;
using Alsanor.Strange.Mediators;
using Alsanor.UnityFramework;
using Alsanor.Users;

namespace Alsanor.Futurama
{
	public class InboxMediator
		: Mediator<IInboxView>
	{
		[Inject]
		public IFacebookService facebook { get; set; }

		[Inject]
		public IImageCachingService imageCache { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILives lives { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public ICommandBucketService commandBucketService { get; set; }

		[Inject]
		public ProcessSbsCommandSignal processSbsCommand { get; set; }
		
		[Inject]
		public IFacebookService facebookService { get; set; }

		/// <summary>
		/// Type prefixes that route a selected row: types starting with "fb" go to Facebook
		/// handling and all other types are processed as commands.
		/// </summary>
		private const string COMMAND_BUCKET_TYPE_PREFIX = "sbs_";
		private const string FACEBOOK_TYPE_PREFIX = "fb_";

		public override void OnRegister()
		{
			base.OnRegister ();
			view.onItemSelected += OnItemSelected;

			facebookService.requestService.onRequestsUpdate += RefreshView;
			facebookService.onLogin += RefreshView;
			facebookService.onLogout += RefreshView;
			commandBucketService.onCommandsUpdate += RefreshView;

			// The view is filled once at registration, because the update events above only fire
			// on later changes.
			RefreshView ();
		}

		public override void OnRemove()
		{
			view.onItemSelected -= OnItemSelected;

			facebookService.requestService.onRequestsUpdate -= RefreshView;
			facebookService.onLogin -= RefreshView;
			facebookService.onLogout -= RefreshView;
			commandBucketService.onCommandsUpdate -= RefreshView;
			base.OnRemove ();
		}

		private void RefreshView ()
		{
			view.titleText = localizationService.GetText ("ui_inbox_title");
			UpdateItemList ();
		}

		private void UpdateItemList()
		{
			#region SORT ITEMS

			Dictionary<string, List<GroupedRequestsViewData>> messageDict = new Dictionary<string, List<GroupedRequestsViewData>> ();
			IList<FBRequest> availableRequests = facebook.requestService.availableRequests;
			int count = availableRequests.Count;
			for (int i = 0; i < count; i++) {
				FBRequest request = availableRequests [i];
				// Picture ids are the sender id prefixed with "fb", which is the key
				// InboxScrollView passes to the image cache.
				AddRequestToDict (messageDict, FACEBOOK_TYPE_PREFIX + request.type, new GroupedRequestsViewData.Request {
					id = request.id,
					name = request.senderName,
					userPictureId = "fb" + request.senderId
				});
			}

			List<SbsCommandData> sbsCommands = commandBucketService.GetIncompleteCommands ();
			for (int i = 0; i < sbsCommands.Count; i++) {
				SbsCommandData commandData = sbsCommands [i];
				// Command entries carry only an id, so their name stays null and
				// SetUpLocalizedLabels uses the count-only text form.
				AddRequestToDict (messageDict, COMMAND_BUCKET_TYPE_PREFIX + commandData.name.ToLower (), new GroupedRequestsViewData.Request {
					id = commandData.id
				});
			}

			#endregion

			#region TRANSFER ITEMS FROM DICT TO LIST (ONE MUST HAVE 5 ENTRIES OR FEWER)

			List<GroupedRequestsViewData> viewData = new List<GroupedRequestsViewData> ();

			foreach (string messageKey in messageDict.Keys) {

				foreach (GroupedRequestsViewData requestGroup in messageDict[messageKey]) {
					SetUpLocalizedLabels (requestGroup);
					viewData.Add (requestGroup);
				}
			}

			#endregion

			// The lives suggestion is built only when there are no other messages and the player
			// is logged in; otherwise viewData stays empty and a status message is shown.
			if (viewData.Count > 0) {
				view.HideEmptyMessage ();
			} else if (facebook.state == FacebookState.LoggedIn) {
				#region ADD LIVES MESSAGE (IF APPLICABLE)

				List<FacebookUser> friends = facebook.usersPlayingGame;
				List<IFacebookUser> canAskForLivesFriends = new List<IFacebookUser> ();
				for (int i = 0; i < friends.Count; i++) {
					FacebookUser user = friends [i];
					// Friends qualify if they are not the player and their ask-for-lives block has
					// expired; at most AMOUNT_REQUESTS_IN_GROUP of them go into the single row.
					if (user.facebookId != facebook.userId &&
					    GetAskForLivesAvailable (user, Alsanor.ThreadSafe.Time.EpochTime ())) {
						canAskForLivesFriends.Add (user);
					}
				}
				if (canAskForLivesFriends.Count > 0) {
					GroupedRequestsViewData groupedRequest = new GroupedRequestsViewData {
						type = "fb_initiative_send_lives"
					};
					for (int i = 0; i < GroupedRequestsViewData.AMOUNT_REQUESTS_IN_GROUP && i < canAskForLivesFriends.Count; i++) {
						IFacebookUser currentUser = canAskForLivesFriends [i];
						groupedRequest.requests.Add (new GroupedRequestsViewData.Request {
							id = currentUser.facebookId,
							name = currentUser.name,
							userPictureId = "fb" + currentUser.facebookId
						});
					}
					groupedRequest.buttonLabel = localizationService.GetText ("ui_message_button_" + groupedRequest.type);
					groupedRequest.description = localizationService.GetText ("ui_message_label_" + groupedRequest.type);
					viewData = new List<GroupedRequestsViewData> {
						groupedRequest
					};
					view.HideEmptyMessage ();
				} else {
					string emptyText = localizationService.GetText ("ui_inbox_empty");
					view.ShowEmptyMessage (emptyText, false);
				}

				#endregion
			} else {
				// The true flag also shows the Facebook login button.
				string emptyText = localizationService.GetText ("ui_inbox_login_message");
				view.ShowEmptyMessage (emptyText, true);
			}

			// The list is passed on in every branch, so an empty list clears any rows shown
			// before.
			view.RefreshMessages (viewData);
		}

		/// <summary>
		/// Appends the request to the last group of its type and starts a new group when that one
		/// is full. For example, seven requests of one type make two rows, holding five and two
		/// requests.
		/// </summary>
		private void AddRequestToDict (Dictionary<string, List<GroupedRequestsViewData>> messageDict, string groupingId, GroupedRequestsViewData.Request request)
		{
			GroupedRequestsViewData groupedRequest = null;
			if (!messageDict.ContainsKey (groupingId)) {
				messageDict [groupingId] = new List<GroupedRequestsViewData> ();
				groupedRequest = new GroupedRequestsViewData {
					type = groupingId
				};
				messageDict [groupingId].Add (groupedRequest);
			} else {
				List<GroupedRequestsViewData> messages = messageDict [groupingId];
				groupedRequest = messages [messages.Count - 1];
				if (groupedRequest.requests.Count >= GroupedRequestsViewData.AMOUNT_REQUESTS_IN_GROUP) {
					groupedRequest = new GroupedRequestsViewData {
						type = groupingId
					};
					messages.Add (groupedRequest);
				}
			}
			groupedRequest.requests.Add (request);
		}

		private void SetUpLocalizedLabels (GroupedRequestsViewData groupedRequest)
		{
			// Every group has at least one request, because AddRequestToDict creates groups only
			// when it adds to them.
			string name = groupedRequest.requests [0].name;
			int amount = groupedRequest.requests.Count;
			// The key picks a text form by count. For example, three requests of type
			// fb_send_lives use "ui_message_label_multiple_fb_send_lives" with the first sender's
			// name and 2 for the others. Command rows always use the single_ form.
			string amountSuffix = (amount == 1 ? "single_" : (amount == 2 ? "double_" : "multiple_"));
			if (groupedRequest.type.StartsWith (COMMAND_BUCKET_TYPE_PREFIX)) {
				amountSuffix = "single_";
			}

			string textKey = "ui_message_label_" + amountSuffix + groupedRequest.type;
			if (name != null) {
				groupedRequest.description = localizationService.GetText (textKey, name, amount - 1);
			} else {
				groupedRequest.description = localizationService.GetText (textKey, amount);
			}
			groupedRequest.buttonLabel = localizationService.GetText ("ui_message_button_" + groupedRequest.type);

		}

		private void OnItemSelected (List<string> idList, string type)
		{
			// The lives suggestion row sends new requests to the chosen friends; other "fb" rows
			// answer received requests.
			if (type.StartsWith("fb")) {
				if (type == "fb_initiative_send_lives") {
					SendRequest ("ask_for_lives", idList);
				} else {
					HandleFacebookRequestSelected (idList, type);
				}
			} else {
				HandleSbsCommandSelected (idList);
			}

			// The list is rebuilt because answered requests have been deleted or their commands
			// dispatched.
			UpdateItemList ();
		}

		private void HandleFacebookRequestSelected (List<string> idList, string type)
		{
			//loop backwards so remove is safe
			for (int i = idList.Count - 1; i >= 0; i--) {
				string currentId = idList [i];

				FBRequest request = facebook.requestService.GetFacebookRequest (currentId);
				if (request == null) {
					Log.Warning ("FACEBOOK : COULD NOT GET REQUEST WITH ID = " + currentId, string.Empty);
					idList.RemoveAt (i);
				} else {
					trackingService.TrackFacebookRequestsResponse (request.type.ToLower (), request.senderId, request.id);
					facebook.requestService.DeleteRequest (currentId);
					idList [i] = request.senderId;
				}
			}
    
			switch (type) {
				case "fb_ask_for_lives":
					EnqueueRequest ("send_lives", idList.ToArray ());
					break;
				case "fb_send_lives":
					// Lives are granted per request that was found, then thanks are queued back to
					// those senders.
					AddLives (idList.Count);
					EnqueueRequest ("thanks_for_lives", idList.ToArray ());
					break;
				case "fb_thanks_for_lives":
					AddLives (idList.Count);
					break;
				default:
					Log.WarningFormat ("FACEBOOK: UNKNOWN REQUEST TYPE {0} SELECTED!", type);
					break;
			}
			// Deletions and queued replies are flushed and saved once, after the whole selection
			// is handled.
			facebook.requestService.Flush ();
		    facebook.SavePersistentData();
		}

		private void HandleSbsCommandSelected (List<string> idList)
		{
			foreach (string id in idList) {
				processSbsCommand.Dispatch (id);
			}
		}

		private void AddLives (int count)
		{
			// Nothing is added at or above the maximum; otherwise the total is capped. For
			// example, 3 lives, a maximum of 5 and 4 gifts give 5.
			if (user.lives < lives.maxLives) {
				user.lives = Math.Min (user.lives + count, lives.maxLives);
				saveUser.Dispatch (true);
			}
		}

		private bool GetAskForLivesAvailable (IFacebookUser user, int timeNow)
		{
			// Asking is allowed once the last ask_for_lives time plus the block duration is
			// earlier than now, in epoch time.
			return (user.GetRequestTimer ("ask_for_lives") + settings.requestBlockDurationLives) < timeNow;
		}

		/// <summary>
		/// Sends new requests through the mfs service right away. EnqueueRequest below queues
		/// replies in the request service instead, and those go out on its Flush.
		/// </summary>
		private void SendRequest (string requestType, List<string> senderIds, Dictionary<string, object> data = null)
		{
			if (data == null) {
				data = new Dictionary<string, object> ();
			}
			data ["type"] = requestType;
			facebook.mfsService.SendRequests (
				requestType,
				senderIds,
				localizationService.GetText ("fb_request_title_" + requestType),
				localizationService.GetText ("fb_request_message_" + requestType, 1),
				data
			);
		}

		private void EnqueueRequest (string requestType, string[] senderIds, IDictionary<string, object> data = null)
		{
			if (data == null) {
				data = new Dictionary<string, object> ();
			}
			data ["type"] = requestType;
			facebook.requestService.EnqueueAppRequest (
				requestType,
				senderIds,
				localizationService.GetText ("fb_request_title_" + requestType),
				localizationService.GetText ("fb_request_message_" + requestType, 1),
				data
			);
		}
	}
}
