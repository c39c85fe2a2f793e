/*
 * Collects gameplay, session, payment, social and ad analytics and sends them through the static
 * Tracking class. Long-lived counters are kept in a PersistentData<TrackingServiceData> file under
 * the secure storage path. Awake loads that file, finds sibling service components and registers
 * the session callbacks, and Start sends the first funnel step. Each event builds a dictionary in
 * two stages: AddCommonData fills shared fields from the persisted counters and from an
 * AppTrackingData that game code fills through the gatherAppTrackingData signal, then an
 * event-specific method adds its own keys and overwrites shared ones where they clash. Track
 * writes the counters back after every dispatched call; the other public Track methods, called
 * directly, do not.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Foundation.Json;
using Alsanor.Events;
using Alsanor.Futurama.Config;
using Alsanor.Futurama.TinyMix;
using Alsanor.Services.Facebook;
using Alsanor.Services.Time;
using Alsanor.Services.Server;
using Alsanor.Tracking;
using Alsanor.Storage;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class TrackingService : MonoBehaviour, ITrackingService
	{
		const string PERSISTENT_DATA_FILENAME = "trackingPersistentData";

		string _persistentDataPath;
		/// <summary>
		/// Holds every counter that must outlive a launch; Track, AddPayment and the socialId
		/// setter are the members that persist it.
		/// </summary>
		PersistentData<TrackingServiceData> _persistentData;

		DateTime _sessionStart;
		DateTime _sessionEnd;
		/// <summary>
		/// Value of roundsPlayed at the last session start, so OnSessionEnd can report how many
		/// rounds this session added.
		/// </summary>
		int _amountRoundsAtSessionStart;

		/// <summary>
		/// UTC start of the current round, kept only in memory; OnSessionStart moves it forward by
		/// the time spent away so round durations leave that gap out.
		/// </summary>
		DateTime _roundStart;

		string _levelNameAtSessionStart = string.Empty;

		/// <summary>
		/// Optional signal through which game code fills an AppTrackingData; while it is unset,
		/// common data goes out with defaults and both session callbacks return early.
		/// </summary>
		public GatherAppTrackingDataSignal gatherAppTrackingData { private get; set; }

		/// <summary>
		/// Sibling components looked up in Awake; any of them may be missing, so AddServiceData and
		/// the session callbacks check for null before use.
		/// </summary>
		SbsCoreService _sbsCoreService;
		FacebookService _facebookService;
		ConfigService _configService;
		TimeService _timeService;

		void Awake()
		{
			ThreadSafe.Unity3D.Init ();
			_persistentDataPath = Path.Combine( StoragePaths.SecureStoragePath, PERSISTENT_DATA_FILENAME);

			_persistentData = new PersistentData<TrackingServiceData> (_persistentDataPath);

			_sbsCoreService = GetComponent<SbsCoreService>();
			_facebookService = GetComponent<FacebookService>();
			_configService = GetComponent<ConfigService>();
			_timeService = GetComponent<TimeService>();

			// All three stamps start at launch, with _sessionEnd taken before _roundStart, so the
			// strict comparison in the first OnSessionStart applies no shift.
			_sessionStart = DateTime.UtcNow;
			_sessionEnd = DateTime.UtcNow;

			_roundStart = DateTime.UtcNow;

			// The null check below reads the loaded data, so Load has to run first.
			_persistentData.Load();

			// A loaded file may lack the pair; creating and writing it here keeps the
			// world*100+level arithmetic from reading null.
			if (_persistentData.data.lastWorldLevelPlayed == null)
			{
				_persistentData.data.lastWorldLevelPlayed = new WorldLevelPair();

				_persistentData.Write();

			}
             
			// Registers this instance's session handlers with the static Tracking class, which
			// enriches its session start and end payloads through them.
			Tracking.Tracking.onSessionEnd = OnSessionEnd;
			Tracking.Tracking.onSessionStart = OnSessionStart;
		}

		void Start()
		{
			// Funnel step 1 passes TrackFunnel's strictly increasing check only while the
			// persisted lastFunnelStep is below 1, so it is sent once per data file, not on every
			// launch.
			var trackingCall = new TrackingCall
			{
				id = TrackingCallId.Funnel,
				funnelId = 1,
				funnelName = TrackingFunnelId.game_started.ToString(),
			};
			Track(trackingCall);

			TrackStoragePaths();
		}

		void TrackStoragePaths()
		{
			// Reports the app data path and both secure storage paths under keys st1 to st3.
			TrackEvent("technical_storage_paths", new Dictionary<string, object>()
				{
					{"st1", Application.dataPath},
					{"st2", StoragePaths.SecureStoragePath},
					{"st3", StoragePaths.AlternativeSecureStoragePath}
				});
		}

		/// <summary>
		/// Builds a payload for payment calls without sending it: reason is included only when the
		/// signal is set, then common fields, streak counters and the Tracking base parameters are
		/// merged in. Nothing is written to disk here.
		/// </summary>
		public Dictionary<string, object> GetPaymentTrackingData()
		{
			var result = new Dictionary<string, object>();
			var appTrackingData = new TrackingCall.AppTrackingData
					{ reason = string.Empty, maxLevelName = string.Empty };
			
			if (gatherAppTrackingData != null)
			{
				gatherAppTrackingData.Dispatch(appTrackingData);
				result["reason"] = appTrackingData.reason;
			}

		    AddCommonData(result, appTrackingData);
		    AddStreakData(result);

            Alsanor.Tracking.Tracking.baseParameters.AddParametersTo(result);

			return result;
		}

		/// <summary>
		/// Common fields come first so each handler can overwrite them; TrackRoundStart, for
		/// example, replaces rlvl, rwldp and rlvln with the round just started. An id with no case
		/// sends nothing. The write at the end also runs when a handler logged a missing payload
		/// and returned early.
		/// </summary>
		public void Track(TrackingCall trackingCall)
		{
			var dict = new Dictionary<string, object>();
			AddCommonData(dict, trackingCall.appTracking);
            
			switch(trackingCall.id)
			{
				case TrackingCallId.StartOfRound: 
					TrackRoundStart(dict, trackingCall);
					break;
				case TrackingCallId.EndOfRound: 
					TrackRoundEnd(dict, trackingCall);
					break;
				case TrackingCallId.Funnel: 
					TrackFunnel(dict, trackingCall);
					break;
				case TrackingCallId.HardCurrencyTransaction: 
					TrackHardCurrencyTransaction(dict, trackingCall);
					break;
				case TrackingCallId.Comic:
					TrackComic(dict, trackingCall);
					break;
				case TrackingCallId.Ad:
					TrackAd(dict, trackingCall.adData);
					break;
				case TrackingCallId.PaymentFunnel:
					TrackPaymentFunnel(dict, trackingCall);
					break;
				case TrackingCallId.Collections:
					TrackCollections(dict, trackingCall);
					break;
			}

			_persistentData.Write();
		}

		/// <summary>
		/// type is set before the common data, and AddCommonData never writes that key, so it
		/// survives. A dictionary passed by the caller is filled in place.
		/// </summary>
		public void TrackEvent(string eventType, Dictionary<string, object> dict = null)
		{
			if(dict == null)
			{
				dict = new Dictionary<string, object>();
			}
			dict["type"] = eventType;

			GatherCommonData(dict);

			Tracking.Tracking.Track("event", dict);
		}

		public void TrackFacebookGeneral(string type)
		{
			var dict = GetFacebookBaseTrackingData();
			dict["type"] = type;

			Tracking.Tracking.Track("facebook", dict);
		}

		public void TrackFacebookRequestsSend(string type, string receiverFbIds, string requestId, int amountInBatch)
		{
			var dict = GetFacebookBaseTrackingData();
			dict["type"] = type;
			// Non-numeric ids become 0 through SafeParseInt.
			dict["request_id"] = SafeParseInt(requestId);
			dict["receivers"] = receiverFbIds;
			dict["num_sent"] = amountInBatch;

			Tracking.Tracking.Track("rqs", dict);
		}

		public void TrackFacebookRequestsResponse(string type, string senderFbId, string requestId)
		{
			var dict = GetFacebookBaseTrackingData();
			dict["type"] = type;
			dict["sender"] = SafeParseInt(senderFbId);
			long requestIdInt = 0;
			try
			{
				// Only the part before the first underscore is parsed, e.g. "12345_678" gives
				// 12345; a null requestId throws in Split and the empty catch leaves 0.
				requestIdInt = SafeParseInt(requestId.Split('_')[0]);
			}
			catch{}

			dict["request_id"] = requestIdInt;
			
			Tracking.Tracking.Track("rqr", dict);
		}

		/// <summary>
		/// Takes the shared TrackAd path without going through Track, so persisted counters are not
		/// written by this call.
		/// </summary>
		public void TrackAd(TrackingCall.AdData adData)
		{
			var dict = new Dictionary<string, object>();
			GatherCommonData(dict);
			
			TrackAd(dict, adData);
		}

		/// <summary>
		/// Optional fields are added only when non-null. The method returns before sending if the
		/// payment data is missing.
		/// </summary>
		public void TrackPaymentFunnel(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			if(trackingCall.paymentFunnelData == null)
			{
				Log.Error("TRACKING SERVICE : TrackingCall.paymentFunnel == null");
				return;
			}

			var data = trackingCall.paymentFunnelData;
			dict["step"] = data.step;
			
			if(data.stepData != null)
				dict["st1"] = data.stepData;
			if(data.orderId != null)
				dict["order_id"] = data.orderId;
			if(data.errorCode != null)
				dict["ec"] = data.errorCode;
			if(data.errorMessage != null)
				dict["em"] = data.errorMessage;
			if(data.errorCode != null)
				dict["source"] = data.errorCode;

			Tracking.Tracking.Track("payment_details", dict);

			// Stored only in memory here; it reaches disk at the next write, which Track performs
			// right after this handler returns.
			_persistentData.data.lastPuchaseTime = DateTime.Now;
		}

		public void TrackSocialLogin(TrackingCall.SocialLoginData data)
		{
			var dict = new Dictionary<string, object>();
			GatherCommonData(dict);

			TrackSocialLogin(dict, data);
		}

		/// <summary>
		/// Adds to the lifetime total and writes at once; playerIsPayer and the buyer field report
		/// a payer as soon as the total is above zero.
		/// </summary>
		public void AddPayment(float amountSpent)
		{
			_persistentData.data.totalAmountSpent += amountSpent;
			_persistentData.Write();
		}

		Dictionary<string, object> GetFacebookBaseTrackingData()
		{
			var dict = new Dictionary<string, object>();
			GatherCommonData(dict);
			return dict;
		}

		/// <summary>
		/// Serves the paths that have no TrackingCall: a new AppTrackingData with empty reason and
		/// maxLevelName is filled by the signal when one is set, otherwise its defaults are sent.
		/// </summary>
		void GatherCommonData(Dictionary<string, object> dict)
		{
			var appTrackingData = new TrackingCall.AppTrackingData
				{ reason = string.Empty, maxLevelName = string.Empty };

			if(gatherAppTrackingData != null)
			{
				gatherAppTrackingData.Dispatch(appTrackingData);
			}

			AddCommonData(dict, appTrackingData);
		}

		/// <summary>
		/// Repairs missing persisted state before reading it: a null data object is reset and a
		/// null last-played pair is recreated.
		/// </summary>
		void AddCommonData(Dictionary<string, object> dict, TrackingCall.AppTrackingData appTracking)
		{
			if(_persistentData.data == null)
			{
				Log.Error("TRACKING SERVICE : PERSISTENT DATA IS NULL -> RESET"); 
                _persistentData.Reset();
			}

			if(_persistentData.data.lastWorldLevelPlayed == null)
			{
				_persistentData.data.lastWorldLevelPlayed = new WorldLevelPair();
			}

			dict["cvn"] = appTracking.configVersion;
			dict["age"] = _persistentData.data.age;

			dict["rlvl"] = _persistentData.data.lastLevelPlayed;
			// Pairs are flattened as world*100 + level + 1, e.g. world 2, level 4 gives 205.
			dict["rwldp"] = _persistentData.data.lastWorldLevelPlayed.world * 100 + _persistentData.data.lastWorldLevelPlayed.level + 1;
            dict["rlvln"] = _persistentData.data.lastLevelPlayedName;

			dict["t_rounds"] = _persistentData.data.roundsPlayed;
			dict["tw_rounds"] = _persistentData.data.roundsWon;
			dict["tl_rounds"] = _persistentData.data.roundsLost;

			dict["lvl"] = appTracking.maxLevel;
			dict["wldp"] = appTracking.maxWorldLevel.world * 100 + appTracking.maxWorldLevel.level + 1;
            dict["lvln"] = appTracking.maxLevelName;

			dict["energy"] = appTracking.lives;
			dict["hac"] = appTracking.currency;

			dict["glang"] = appTracking.language;

			dict["reader"] = appTracking.reader;

			dict["total_spent"] = _persistentData.data.totalAmountSpent;
			dict["buyer"] = _persistentData.data.totalAmountSpent > 0 ? 1 : 0;

			dict["adg"] = appTracking.adaptiveDifficultyGlobalModifier;
			dict["adl"] = appTracking.adaptiveDifficultyLevelModifier;
			// Sent as a string with two decimals, e.g. 0.456 becomes "0.46"; OnSessionEnd later
			// replaces it with the raw value.
			dict["prog"] = appTracking.collectionProgress.ToString("0.00");

			AddServiceData(dict);

			// A stored Facebook id, possibly copied in by AddServiceData on an earlier call, is
			// passed to the Tracking class; an empty id leaves its current value unchanged.
			if (!string.IsNullOrEmpty(_persistentData.data.fbId))
			{
				Tracking.Tracking.facebookUserId = _persistentData.data.fbId;
			}

			if (!string.IsNullOrEmpty(_persistentData.data.socialId))
			{
				dict["plusid"] = _persistentData.data.socialId;
			}
		}

		/// <summary>
		/// Each service contributes only when present and in the expected state. A logged-in
		/// Facebook session also copies the user id into persisted data, which reaches disk on the
		/// next write.
		/// </summary>
		void AddServiceData(Dictionary<string, object> dict)
		{
			if(_sbsCoreService != null && _sbsCoreService.state == AuthState.Authenticated)
			{
				dict["sbsuserid"] = Alsanor.Services.SBS.Authentication.GetUserContext().user_id;
			}

			if(_facebookService != null && _facebookService.state == FacebookState.LoggedIn)
			{
				_persistentData.data.fbId = _facebookService.userId;
				dict["pfbf"] = _facebookService.friendsPlayingAmount;
				dict["fbf"] = _facebookService.friendsAmount;
			}

			if(_configService != null && _configService.abTestTrackingData != null)
			{
				dict["ab"] = _configService.abTestTrackingData;
			}
		}

		void AddStreakData(Dictionary<string, object> dict)
		{
			dict["tqfstreak"] = _persistentData.data.failStreak;
			dict["tfstreak"] = _persistentData.data.reducedFailStreak;
			dict["twstreak"] = _persistentData.data.winStreak;
		}

		/// <summary>
		/// Parses to a 64-bit value; TryParse leaves 0 for null, empty or non-numeric input, e.g.
		/// "abc" gives 0.
		/// </summary>
		long SafeParseInt(string number)
		{
			long numberInt;
			Int64.TryParse(number, out numberInt);
			return numberInt;
		}
        
		/// <summary>
		/// Returns false without touching the payload while the signal is unset. Otherwise it
		/// stamps the session start, adds common data and the server time when validated, and
		/// stores level, level name and round count for OnSessionEnd to compare against.
		/// </summary>
		bool OnSessionStart(Dictionary<string, object> data)
		{
			if (gatherAppTrackingData == null)
			{
				return false;
			}

			Log.Info("TRACKING SERVICE : ON SESSION START");

			_sessionStart = ThreadSafe.Time.UtcNow();
			
			// Shifts the round clock past the time away. Example: round started 10:00, session
			// ended 10:02, resumed 10:05, so _roundStart becomes 10:03; ending at 10:06 reports
			// 180 seconds, the actual playing time.
			if(DateTime.Compare(_sessionEnd, _roundStart) > 0)
			{
				_roundStart = _roundStart.Add(ThreadSafe.Time.UtcNow().Subtract(_sessionEnd));
			}

			var appTrackingData = new TrackingCall.AppTrackingData { reason = string.Empty, maxLevelName = string.Empty };

			gatherAppTrackingData.Dispatch (appTrackingData);
            
			AddCommonData(data, appTrackingData);

			if (_timeService != null && _timeService.isTimeValidated)
			{
				data["tsserver"] = _timeService.currentMinEpochTime;
			}

			levelAtSessionStart = appTrackingData.maxLevel;
			_levelNameAtSessionStart = appTrackingData.maxLevelName;
			_amountRoundsAtSessionStart = _persistentData.data.roundsPlayed;

			return true;
		}

		/// <summary>
		/// Skips with an error while the signal is unset. Otherwise it sends session duration,
		/// rounds played, start level and screen orientation, followed by common data, streaks and
		/// validated server time.
		/// </summary>
		void OnSessionEnd(Dictionary<string, object> data)
		{
			if(gatherAppTrackingData == null)
			{
				Log.Error ("TRACKING SERVICE : ON SESSION END CALLED BEFORE APP WAS INITIALIZED");
				return;
			}

			Log.Info("TRACKING SERVICE : ON SESSION END");

			// Whole seconds since the last OnSessionStart, or since Awake if none ran.
			int duration = (int)(ThreadSafe.Time.UtcNow().Subtract(_sessionStart)).TotalSeconds;
            
			data["duration"] = duration;
            // Delta of the lifetime counter, e.g. 42 at session start and 47 now gives 5.
            data["rounds"] = _persistentData.data.roundsPlayed - _amountRoundsAtSessionStart;
            data["startlvl"] = levelAtSessionStart;
			data["startlvln"] = _levelNameAtSessionStart;
			data["screen"] = GetScreenOrientation();

			var appTrackingData = new TrackingCall.AppTrackingData { reason = string.Empty, maxLevelName = string.Empty };
			gatherAppTrackingData.Dispatch(appTrackingData);
            
			AddCommonData(data, appTrackingData);
			data["prog"] = appTrackingData.collectionProgress;

			AddStreakData(data);

			if (_timeService != null && _timeService.isTimeValidated)
			{
				data["tsserver"] = _timeService.currentMinEpochTime;
			}

			// Recorded last so the next OnSessionStart can push _roundStart forward by the time
			// away.
			_sessionEnd = ThreadSafe.Time.UtcNow();
		}

		/// <summary>
		/// Collapses both portrait and both landscape orientations into one label each;
		/// auto-rotation and unknown states report "unknown".
		/// </summary>
		string GetScreenOrientation()
		{
		    switch (Screen.orientation)
			{
			    case ScreenOrientation.Portrait:
			    case ScreenOrientation.PortraitUpsideDown:
			        return "portrait";
			    case ScreenOrientation.LandscapeLeft:
			    case ScreenOrientation.LandscapeRight:
			        return "landscape";
                case ScreenOrientation.AutoRotation:
			    case ScreenOrientation.Unknown:
                default:
                    return "unknown";
                }
        }

		/// <summary>
		/// Caller keys are copied over the common fields, and ei1 and ei2 then overwrite any caller
		/// keys of those names. ei1 is sent on every call, while ei2 is sent only when a reward is
		/// claimed.
		/// </summary>
		void TrackCollections(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			foreach (var kvp in trackingCall.collectionsTrackingData.data)
			{
				dict[kvp.Key] = kvp.Value;
			}
            
			if(trackingCall.collectionsTrackingData.completedCollection)
			{
				_persistentData.data.totalCollectionCompleted += 1;
			}
            
			dict["ei1"] = _persistentData.data.totalCollectionCompleted;
            
			if(trackingCall.collectionsTrackingData.claimCollection)
			{
				_persistentData.data.totalCollectionRewardsClaimed += 1;
				dict["ei2"] = _persistentData.data.totalCollectionRewardsClaimed;
			}
			
			AddStreakData(dict);

			Tracking.Tracking.Track("col", dict);
		}
        
		/// <summary>
		/// Starts the round clock, draws a new 32-hex-digit round id and counts the round both in
		/// total and for its level name. It then records this level as last played so later events
		/// carry it.
		/// </summary>
		void TrackRoundStart(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			_roundStart = ThreadSafe.Time.UtcNow();

			_persistentData.data.roundId = Guid.NewGuid().ToString("N");
			dict["round_id"] = _persistentData.data.roundId;

			_persistentData.data.roundsPlayed += 1;
			dict["t_rounds"] = _persistentData.data.roundsPlayed;
            
			var levelData = GetCurrentLevelData(trackingCall);
			levelData.roundsPlayed += 1;
			dict["rlvl_rounds"] = levelData.roundsPlayed;
			dict["qfwin"] = levelData.defeatsUntilWin;
			// defeatsUntilWin counts losses and quits before the level's first win, and fwin
			// leaves out quits made with no moves, e.g. 5 defeats including 2 early quits gives 3.
			dict["fwin"] = levelData.defeatsUntilWin - levelData.earlyQuitsUntilWin;
            
			_persistentData.data.lastLevelPlayed = trackingCall.currentLevel;
            _persistentData.data.lastWorldLevelPlayed = trackingCall.currentWorldLevel;
			_persistentData.data.lastLevelPlayedName = trackingCall.currentLevelName;
			dict["rlvl"] = _persistentData.data.lastLevelPlayed;
			dict["rwldp"] = _persistentData.data.lastWorldLevelPlayed.world * 100 + _persistentData.data.lastWorldLevelPlayed.level + 1;
			dict["rlvln"] = _persistentData.data.lastLevelPlayedName;
            
			AddStreakData(dict);

			Tracking.Tracking.Track("sor", dict);
		}
        
		/// <summary>
		/// round_id is the one persisted at round start, so start and end events pair up even
		/// across a restart; duration counts from the in-memory _roundStart, which Awake resets to
		/// launch time.
		/// </summary>
		void TrackRoundEnd(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			dict["round_id"] = _persistentData.data.roundId;
			int duration = (int)(ThreadSafe.Time.UtcNow().Subtract(_roundStart)).TotalSeconds;

			dict["duration"] = duration;
			dict["mmove"] = trackingCall.maxMoves;
			dict["move"] = trackingCall.moves;
			dict["score"] = trackingCall.score;
			dict["stars"] = trackingCall.stars;
            
            var levelData = GetCurrentLevelData(trackingCall);

			var resultId = 0;
			// A result outside these three cases changes no counter and reports outcome 0, the
			// same code as Lost.
			switch(trackingCall.result)
			{
				case LastRoundStatistics.Result.Lost:
					_persistentData.data.failStreak += 1;
					_persistentData.data.reducedFailStreak += 1;
					_persistentData.data.winStreak = 0;

					_persistentData.data.roundsLost += 1;

					// Only defeats before the level's first win count toward defeatsUntilWin.
					if(levelData.roundsWon < 1)
					{
						levelData.defeatsUntilWin += 1;
					}

					resultId = 0;
					break;
				case LastRoundStatistics.Result.Won:
					_persistentData.data.failStreak = 0;
					_persistentData.data.reducedFailStreak = 0;
					_persistentData.data.winStreak += 1;

					_persistentData.data.roundsWon += 1;
					levelData.roundsWon += 1;

					resultId = 1;
					break;
				// A quit always extends failStreak and breaks winStreak, but only counts toward
				// reducedFailStreak and roundsLost once a move was made. A quit with no moves
				// before the first win counts as an early quit instead.
				case LastRoundStatistics.Result.Quit:
					_persistentData.data.failStreak += 1;

					if(levelData.roundsWon < 1)
					{
						levelData.defeatsUntilWin += 1;
					}

					if(trackingCall.moves > 0)
					{
						_persistentData.data.reducedFailStreak += 1;
						_persistentData.data.roundsLost += 1;
					}
					else if(levelData.roundsWon < 1)
					{
						levelData.earlyQuitsUntilWin += 1;
					}

					_persistentData.data.winStreak = 0;

					resultId = 2;
					break;
			}
            
			AddStreakData(dict);
			dict["tw_rounds"] = _persistentData.data.roundsWon;
			dict["tl_rounds"] = _persistentData.data.roundsLost;
			dict["outcome"] = resultId;
            
			dict["rlvl_rounds"] = levelData.roundsPlayed;
			dict["qfwin"] = levelData.defeatsUntilWin;
			dict["fwin"] = levelData.defeatsUntilWin - levelData.earlyQuitsUntilWin;

			dict["mobj"] = trackingCall.objectiveItemsRequired;
			dict["obj"] = trackingCall.objectiveItemsCollected;

			dict["m5"] = trackingCall.bulletsCreated;
			dict["m6"] = trackingCall.bombsCreated;
			dict["m7"] = trackingCall.rainbowsCreated;

			dict["mug"] = trackingCall.supersMerged;
			dict["rsh"] = trackingCall.amountReshuffles;

			dict["cu"] = trackingCall.companionUsed;
			dict["rcc"] = trackingCall.movesCompanionCharged;
			dict["rcu"] = trackingCall.averageAmountMovesBeforeCompanion;
			dict["pcu"] = trackingCall.possibleAmountCompanionCharges;

			dict["cca"] = trackingCall.cascadesStats.mean;
			dict["ccmed"] = trackingCall.cascadesStats.median;
			dict["ccmin"] = trackingCall.cascadesStats.min;
			dict["ccmax"] = trackingCall.cascadesStats.max;
			dict["cct"] = trackingCall.cascadesStats.total;

			dict["pma"] = trackingCall.possibleMovesStats.mean;
			dict["pmmed"] = trackingCall.possibleMovesStats.median;
			dict["pmmin"] = trackingCall.possibleMovesStats.min;
			dict["pmmax"] = trackingCall.possibleMovesStats.max;
            
			AddBoostUsageData(dict, trackingCall);

			Tracking.Tracking.Track("eor", dict);
		}

		/// <summary>
		/// Each key groups a fixed, ordered set of boosts into a hyphen-joined count string, with a
		/// parallel "_p" key for purchased uses. Example: TileClear 2, Hailstorm unused,
		/// SuperDroneDelivery 1 gives ibu "2-0-1".
		/// </summary>
		void AddBoostUsageData(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			var keys = new string[] { "ibu", "prbu", "pobu" };
			var boostsByKey = new[] {
				new[]
				{
					BoostType.TileClear,
					BoostType.Hailstorm,
					BoostType.SuperDroneDelivery
				},new[]
				{
					BoostType.SuperDroneBulletBombRainbow,
					BoostType.PrechargeCompanion,
					BoostType.ColorSort
				}, new[]
				{
					BoostType.ExtraMoves,
					BoostType.ClimberContinue
				}
			};

			for(int i = 0, count = keys.Length; i < count; i++)
			{
				var key = keys[i];
				var boosts = boostsByKey[i];

				var boostUsage = string.Empty;
				var purchasedBoostUsage = string.Empty;
				var separator = string.Empty;
				foreach(var boost in boosts)
				{
					var amountBoostUsed = 0;
					// TryGetValue leaves 0 for an absent boost, so every position in the string is
					// filled.
					trackingCall.boostsUsed.TryGetValue(boost, out amountBoostUsed);
					boostUsage += separator + amountBoostUsed;

					var amountPurchasedBoostUsed = 0;
					trackingCall.purchasedBoostsUsed.TryGetValue(boost, out amountPurchasedBoostUsed);
					purchasedBoostUsage += separator + amountPurchasedBoostUsed;

					separator = "-";
				}

				dict[key] = boostUsage;
				dict[key + "_p"] = purchasedBoostUsage;
			}
		}

		/// <summary>
		/// Keyed by level name and created on first use; the returned object lives in the persisted
		/// dictionary, so increments made by callers are saved with it.
		/// </summary>
		TrackingServiceData.LevelData GetCurrentLevelData(TrackingCall trackingCall)
		{
			var levelName = trackingCall.currentLevelName;
			TrackingServiceData.LevelData data;

			if(!_persistentData.data.levelData.TryGetValue(levelName, out data))
			{
				_persistentData.data.levelData[levelName] = data = new TrackingServiceData.LevelData();
			}

			return data;
		}
        
		/// <summary>
		/// Steps must strictly increase over the whole data file's life: with lastFunnelStep at 3,
		/// a repeated 3 or a late 2 is logged and dropped, while 5 is sent even if 4 never was.
		/// </summary>
		void TrackFunnel(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			if(trackingCall.funnelId <= _persistentData.data.lastFunnelStep)
			{
				Log.Info(string.Format("TRACKING SERVICE : IGNORING FUNNEL STEP = {0} ({1})", trackingCall.funnelId, _persistentData.data.lastFunnelStep));
				return;
			}
            
			_persistentData.data.lastFunnelStep = trackingCall.funnelId;
			dict["step_number"] = trackingCall.funnelId;
			dict["step_description"] = trackingCall.funnelName;
            
			Tracking.Tracking.Track("funnel", dict);
		}

		void TrackHardCurrencyTransaction(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			if(trackingCall.transactionData == null)
			{
				Log.Error("TrackingCall.transactionData == null");
				return;
			}

			var data = trackingCall.transactionData;
			dict["type"] = data.type;
			dict["amb"] = data.amountBought;
			dict["ams"] = data.amountSpent;
			dict["item"] = data.item;
			dict["id"] = data.id;
			dict["abb"] = data.amountBeforeBuying;

			// Counts how often the item was bought, sent only when the item has an entry.
			if(trackingCall.itemsBought.ContainsKey(data.item))
			{
				dict["num_round"] = trackingCall.itemsBought[data.item];
			}

			if(trackingCall.objectiveItemsRequired > 0)
			{
				// Integer percent of the objective done, e.g. 7 of 20 gives 35; skipped when
				// nothing is required, which avoids dividing by zero.
				dict["pdone"] = trackingCall.objectiveItemsCollected * 100 / trackingCall.objectiveItemsRequired;
			}

			AddStreakData(dict);
            
			Tracking.Tracking.Track("hact", dict);
		}
        
		void TrackComic(Dictionary<string, object> dict, TrackingCall trackingCall)
		{
			if(trackingCall.comicTrackingData == null)
			{
				Log.Error("TrackingCall.comicTracking == null");
				return;
			}
            
            var comicData = trackingCall.comicTrackingData;
			
			string stepsText = string.Empty;
			if(comicData.shortenedSteps != null)
			{
				for(int i = 0; i < comicData.shortenedSteps.Count; i++)
				{
					// Steps are zero-padded to two digits and joined with hyphens, e.g. 3 and 12
					// give "03-12".
					stepsText += string.Format("{0:d2}", comicData.shortenedSteps[i]);
					if(i < comicData.shortenedSteps.Count - 1)
					{
						stepsText += "-";
					}
				}
			}

			dict["type"] = "Comic";
			dict["tid"] = (int)comicData.trackId;
			dict["st1"] = comicData.trackId.ToString();
			// e.g. world 1, level 7 gives "W01L07".
			dict["st2"] = string.Format("W{0:d2}L{1:d2}", comicData.position.world, comicData.position.level);
			dict["st3"] = stepsText;
			dict["ed1"] = comicData.animationDuration.ToString("F4");
			dict["ed2"] = comicData.watchDuration.ToString("F4");
			dict["ei1"] = comicData.stepCount;
            
			// For sources other than Game (a comic shown on the way through the levels), the step list in "st3" is replaced by the source name.
			if(comicData.source != UIState.Comic.Source.Game)
			{
				dict["st3"] = comicData.source.ToString();
			}

            Tracking.Tracking.Track("event", dict);
		}

		/// <summary>
		/// Video ads add the lower-cased reward type and amount, and interstitials add deltatime
		/// only when it is positive. The event name is "video_ads" for video and "interstitials"
		/// for every other type.
		/// </summary>
		void TrackAd(Dictionary<string, object> dict, TrackingCall.AdData adTrackingData)
		{
			if(adTrackingData == null)
			{
				Log.Error("TRACKING SERVICE : TrackingCall.adData == null");
				return;
			}
            
			dict["adtime"] = adTrackingData.currentAdDurationSeconds;
			dict["orgn"] = adTrackingData.origin;
			dict["provider"] = adTrackingData.provider;
			dict["user_action"] = adTrackingData.userEvent;

			if(adTrackingData.adType == TrackingCall.AdData.AdTypeId.Video)
			{
				dict["rwd1"] = adTrackingData.rewardType.ToString().ToLower();
				dict["rwd1a"] = adTrackingData.rewardAmount;
			}
			else if(adTrackingData.adType == TrackingCall.AdData.AdTypeId.Interstitial)
			{
				if(adTrackingData.timeSinceLastImpression > 0)
				{
					dict["deltatime"] = adTrackingData.timeSinceLastImpression;
				}
			}

            string eventName = adTrackingData.adType == TrackingCall.AdData.AdTypeId.Video ? "video_ads" : "interstitials";

            Tracking.Tracking.Track(eventName, dict);
		}

		/// <summary>
		/// conflict is sent only when non-zero and old ids only when non-null; service is always
		/// "google_play".
		/// </summary>
		void TrackSocialLogin(Dictionary<string, object> dict, TrackingCall.SocialLoginData trackingData)
		{
			if(trackingData == null)
			{
				Log.Error("TRACKING SERVICE : TrackingCall.SocialLoginData == null");
				return;
			}

			if(trackingData.conflictType != 0)
			{
				dict["conflict"] = trackingData.conflictType;
			}

			dict["login_result"] = trackingData.result;

			if(trackingData.oldSbsId != null)
			{
				dict["old_id"] = trackingData.oldSbsId;
			}

			if(trackingData.oldSocialId != null)
			{
				dict["old_service_id"] = trackingData.oldSocialId;
			}

			dict["service"] = "google_play";

            Tracking.Tracking.Track("social_login", dict);
		}

		/// <summary>
		/// These getters fall back to false or 0 when the wrapper is missing, and the socialId
		/// setter writes through at once.
		/// </summary>
		public bool playerIsPayer {
			get { return _persistentData != null && _persistentData.data.totalAmountSpent > 0; }
		}

		public float amountDollarsSpent {
			get { return _persistentData == null ? 0 : _persistentData.data.totalAmountSpent; }
		}

		public int totalRoundsPlayed {
			get { return _persistentData == null ? 0 : _persistentData.data.roundsPlayed; }
		}

		public string socialId {
			get { return _persistentData.data.socialId; }
			set {
				if(_persistentData != null) {
					_persistentData.data.socialId = value;
					_persistentData.Write();
				}
			}
		}

		public string FBId {
			get { return _persistentData.data.fbId; }
		}

		public DateTime lastPurchaseDate { get { return default(DateTime); } }
        
		/// <summary>
		/// Maximum level reported at the last OnSessionStart, sent as startlvl when the session
		/// ends.
		/// </summary>
		public int levelAtSessionStart { get; private set; }
	}
}
