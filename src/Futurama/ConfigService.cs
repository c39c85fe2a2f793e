/*
 * Loads a fixed set of named JSON configuration documents through the SBS config service, keeps
 * them in the configs dictionary, and can refresh them from a server. Start picks a signing key by
 * build environment and initializes the SBS service with A/B test requirement checks. It then
 * reads every id in CONFIG_IDS, clearing the cache and retrying once if the first read fails.
 * FetchConfigs asks the server for new data, checks the payload's shape, and on success re-runs
 * ReadConfigs on the main thread, so ReadConfigs is the one place that replaces configs,
 * configVersion and enforceUpdate. The state property blocks overlapping fetches and reports when
 * new data has arrived.
 */
using UnityEngine;
using Alsanor.Services;
using Alsanor.Utils;
using Alsanor.Wiring;
using System.Collections.Generic;
using Alsanor.CoreServices.Unity3D;
using Alsanor.Services.Authentication;
using System;
using Promises;
using System.Collections;
using Alsanor.Services.ErrorAnalytics;
using Alsanor.Services.ConfigService;
using Alsanor.Foundation.Json;
using Alsanor.Services.ConfigService.ABTesting;

namespace Alsanor.Futurama
{

    public class ConfigService : MonoBehaviour, IConfigService, IAsyncService
    {

        /// <summary>
        /// Gate for all server fetches: while false, FetchConfigs returns at once and only cached
        /// or bundled configs are used. As a public field, Unity serializes it, so it can be set on
        /// the scene object.
        /// </summary>
        public bool fetchConfigFromServer = false;

        /// <summary>
        /// Set to true after every successful ReadConfigs, and nothing here clears it, so consumers
        /// reset it once they have applied the new configs.
        /// </summary>
        public bool updatePending{ get; set; }

        public bool enforceUpdate{ get; private set; }

        public ServiceState state{ get; set; }

        /// <summary>
        /// ReadConfigs replaces this as a whole and never edits it in place, so readers see either
        /// the previous complete set or the new one.
        /// </summary>
        public IDictionary<string, JSONNode> configs { get; private set; }

        /// <summary>
        /// Null when A/B testing has not been initialized.
        /// </summary>
        public string abTestTrackingData {
            get { return _abTesting == null ? null : _abTesting.trackingData; }
        }

        public int configVersion{ get; private set; }

        /// <summary>
        /// Unlike abTestTrackingData, this falls back to an empty string rather than null.
        /// </summary>
        public string abTestGroups {
            get { return _abTesting == null ? string.Empty : _abTesting.abTestGroups; }
        }

        private SbsConfigService _sbsConfigService;

        private ISbsABTesting _abTesting;

        /// <summary>
        /// Every id must load for ReadConfigs to succeed and must appear under the server payload's
        /// config key for FetchConfigs to accept it, so adding an id here makes both paths require
        /// it.
        /// </summary>
        private IList<string> CONFIG_IDS = new List<string> { "general",
                                                              "settings",
                                                              "settings_view",
                                                              "settings_adaptive_difficulty",
                                                              "settings_smart_refill",
                                                              "settings_release_dates",
                                                              "settings_progressive",
                                                              "settings_ab_tests",
                                                              "settings_twitcher",
                                                              "settings_adspin",
                                                              "settings_diamond_wheel",
                                                              "settings_deeplinks",
                                                              "worlds",
                                                              "ui",
                                                              "pricing",
                                                              "tutorials",
                                                              "game_boosts",
                                                              "twitcher",
                                                              "cdn",
                                                              "events",
                                                              "offers",
                                                              "offers_packages",
                                                              "collections",
                                                              "ships" };


        /// <summary>
        /// Unity runs Awake before Start, so state is Idle before any fetch check.
        /// </summary>
        private void Awake ()
        {
            state = ServiceState.Idle;
        }

        private void Start ()
        {
            configs = new Dictionary<string, JSONNode> ();

            // Only the listed environment types assign a value; any other type leaves this empty
            // when it is passed to Init.
            string buildSigningKey = string.Empty;

            switch (BuildEnvironmentService.type) {
            // Unknown and CI builds share one key.
            case BuildEnvironmentTypeId.Unknown:
            case BuildEnvironmentTypeId.CI:
                {
                    buildSigningKey = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAxsvhciZWCbN4WCT0nIWctUR7cuzW3EIeAkFrLusnMKY65fiYwzu7M4HHB6e8BRNQP9Kyp7+NNmfNPO+jCwhLrCm6RIVfP+ImxXGjRrDoiiN0RRnlLKYUIjLksN9xfzuJDXDpuEQRc8/ItKqIUeJRc24gG/f4NITlKnAGDXtmZtHBXtJiTHAnGL8Bc5LW2WzAZils4v/WGXIaP6VdN0UJm4lgZr4a2MQosqdsBjL0Yh3bebt84S7DBh0NkswSWglrZBwWjs4XfHFk+8heXTOheV2/ohHJw5OABkZPVC4pTqhPjSVmTpBXPkMPX7whneun80aZwN9vdJyuh0kW1laJCwIDAQAB";
                    break;
                }
            case BuildEnvironmentTypeId.Staging:
                {
                    buildSigningKey = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAvRiXxqtJk65MzejOvr+xw9D3AOMoHvAx0MV0jZJQHVJqI8V5tXJUrWDE2HG6NPqpcPt+Gct+VUWbRyb9okwjHrd0F8PVITW7C+q5WO41Kye7epb42AW+IA6ERlpZye5AUQCSR0/WbgoQXYeuzrRGn4pQGaXGECAGtCAlEPA5jowqBT7pbhl3AYkTqRiKrB83XfOF+7DIln87cuCdiW4z64U+u6SGtDvL8wzcRzEbNcym8IAgX/FOx/BqtFxuJLP1iOFVRBWzAeDPWbKS5SVZVXimgT9IXI5IU8Hb0Uqc6b9fdRtKT/Fav1FC3W+IkYixweGgVRC29cdYZFORET3p9wIDAQAB";
                    break;
                }
            case BuildEnvironmentTypeId.Production:
                {
                    buildSigningKey = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAx9QVHcN+a335SkWjSIe6NKuoOVIU1mfCheyw907ZVy7Y6dl9GouyQ5D22sraCoGRhxMlhKhcW527+a3OWEQ1bfq8iw8PKkGIYxLxU0eFNroaiu8y/u3xoa/E5y4Oqvij+hzRFMKKPwuqVg+vpJMiYzgWJEIIPztjtlZQfoXmyBecsxIUB+fWwPusBIjExL6apYanjk7UgfHlfTZ1cHaZC1yYnVfnuu5f8ywDn459cwgFFW7lj+qcI4JKkGxjO3Flu9EwXFQGeqSbIqKP75V1tBlw0JGC0M+/00jb9cAzaOvirioyWiWV1Y3urjInbU1dcTx6KdRVlLuoZCC7AGaNKQIDAQAB";
                    break;
                }
            }

            _sbsConfigService = SBS.GetConfigService ();
            // Init returns the A/B testing handle behind the tracking-data and group properties.
            // The dictionary maps requirement names to checks that decide whether this client
            // qualifies for a test.
            _abTesting = _sbsConfigService.Init (buildSigningKey, new Dictionary<string, Alsanor.CoreServices.Unity3D.Alsanor.Services.ConfigService.ABTesting.ABTestRequirementValidator> () {
                { "min_client_version", (Alsanor.CoreServices.Unity3D.Alsanor.Services.ConfigService.ABTesting.ABTestRequirement r) =>
                        {
                            // Compares the fixed client version 1.8.2 with the test's required
                            // value and qualifies when the result is zero or more. The camelCase
                            // entry below repeats the same check, so either key spelling is
                            // handled.
                            return AppVersion.Compare ("1.8.2", r.Value.AsString ()) >= 0;
                        }
                },
                { "minClientVersion", (Alsanor.CoreServices.Unity3D.Alsanor.Services.ConfigService.ABTesting.ABTestRequirement r) =>
                        {
                            return AppVersion.Compare ("1.8.2", r.Value.AsString ()) >= 0;
                        }
                },
            });

            // In safe mode the cache is dropped first, so reading falls back to bundled configs.
            if (LoadingHandler.safeMode) {
                _sbsConfigService.ClearConfigsCache ();
            }

            Log.Info ("CONFIG : READING CONFIGS FROM FILE");

            // The retry after clearing the cache reads the bundled configs. Its result is not
            // checked, and if it also fails, configs stays the empty dictionary created above.
            if (!ReadConfigs ()) { // try to read configs from cache or bundled configs
                Log.Warning ("CONFIG : LOCAL DATA CORRUPTED -> SWITCHING TO BUNDLED VERSION", string.Empty);
                _sbsConfigService.ClearConfigsCache ();
                ReadConfigs ();
            }

            // A successful ReadConfigs has already set configVersion; this reads it again from the
            // loaded general config and defaults to 0 when the key is absent.
            JSONNode generalConfig = configs ["general"];
            configVersion = generalConfig.GetInt ("configVersion", 0);

            // Does nothing unless fetchConfigFromServer is true.
            FetchConfigs ();
        }

        private void OnApplicationPause (bool paused)
        {
            // On resume the state is forced back to Idle, even if an earlier fetch is still
            // waiting, so the WaitingForServer guard cannot block this new fetch.
            if (!paused) {
                // reset config service state
                state = ServiceState.Idle;
                FetchConfigs ();
            }
        }

        /// <summary>
        /// Reads each id into a fresh dictionary and publishes it only if all of them loaded, also
        /// refreshing enforceUpdate and configVersion from general. A null result stops the loop at
        /// once, while an exception marks failure but still lets the remaining ids be tried and
        /// logged. On failure it returns false and leaves the current configs untouched.
        /// </summary>
        private bool ReadConfigs ()
        {
            bool success = true;

            IDictionary<string, JSONNode> _configs = new Dictionary<string, JSONNode> ();
            foreach (string config_id in CONFIG_IDS) {
                Timer.Mark ("ConfigService.ReadConfigs " + config_id);

                try {
                    JSONNode config = _sbsConfigService.GetConfig (config_id);
                    if (config != null) {
                        _configs [config_id] = config;
                    } else {
                        Log.Error ("CONFIG : CONFIG NOT FOUND <" + config_id + ">", string.Empty);
                        success = false;
                        // The read has already failed, so the remaining ids are skipped.
                        break;
                    }
                } catch (Exception e) {
                    Log.Error (e.ToString (), e.ToString ());
                    Log.Error ("CONFIG : CONFIG NOT FOUND <" + config_id + ">\n", e.ToString ());
                    success = false;
                }

                Timer.MarkEnd ();
            }

            if (success) {
                configs = _configs;
                updatePending = true;

                // general is present here, because it is in CONFIG_IDS and success means every id
                // loaded non-null.
                JSONNode generalConfig = configs ["general"];

                // Missing keys default to no forced update and version 0.
                enforceUpdate = generalConfig.GetBoolean ("forceUpdate", false);

                configVersion = generalConfig.GetInt ("configVersion", 0);

                Log.Info ("CONFIG : SUCESSFULLY READ CONFIG VERSION  = " + configVersion);

            } else {
                Log.Error ("CONFIG : COULD NOT READ CONFIG", string.Empty);
            }

            Log.DebugFormat ("CONFIG : CONFIG READ ABTESTS = >{0}<", abTestTrackingData);

            return success;
        }

        /// <summary>
        /// Bypasses the configs dictionary and queries the SBS service on every call.
        /// </summary>
        public JSONNode GetConfig (string name)
        {
            return _sbsConfigService.GetConfig (name);
        }

        public void FetchConfigs ()
        {
            // Skips when Start has not yet created the SBS service, when a fetch is already in
            // flight, or when server fetching is turned off.
            if (_sbsConfigService == null || state == ServiceState.WaitingForServer || !fetchConfigFromServer) {
                return;
            }

            state = ServiceState.WaitingForServer;

            Log.Info ("CONFIG : CHECKING FOR NEW CONFIG ...");

            // This callback checks a fetched payload: it returns true only when a config key is
            // present and holds every id in CONFIG_IDS.
            _sbsConfigService.FetchAsync ((JSONNode data) => {
                if (!data.HasKey ("config")) {
                    return false;
                }

                JSONNode config = data ["config"];
                foreach (var config_id in CONFIG_IDS) {
                    if (!config.HasKey (config_id)) {
                        return false;
                    }
                }
                return true;
            }).QueueOnMainThread (
                (SbsConfigLoader.FetchResult obj) => {
                // Handlers run on the main thread, like Unity callbacks. State goes back to Idle
                // first, so a later fetch is allowed whatever the result.
                state = ServiceState.Idle;
                switch (obj) {
                case SbsConfigLoader.FetchResult.Success:
                    {
                        // The fetched data is read back through the SBS service. If that read
                        // fails, the cache is cleared and the current configs stay in place.
                        if (ReadConfigs ()) {
                            Log.Info ("CONFIG : FETCHED NEW CONFIG VERSION = " + configVersion);
                            Log.Info ("CONFIG : ABTESTING GROUPS = " + _abTesting.abTestGroups);
                            // Consumers watching state learn that a new set is ready; ReadConfigs
                            // has also set updatePending.
                            state = ServiceState.NewDataAvailable;
                        } else {
                            _sbsConfigService.ClearConfigsCache ();
                            Log.Info ("CONFIG : FAILED TO READ IN SERVER CONFIG");
                        }

                        break;
                    }
                case SbsConfigLoader.FetchResult.NotModified: Log.Info ("CONFIG : CONFIG NOT MODIFIED"); break;
                case SbsConfigLoader.FetchResult.Rejected: Log.Error ("CONFIG : SERVER CONFIG INVALID -> REJECTED", string.Empty); break;
                case SbsConfigLoader.FetchResult.Failed: Log.Info ("CONFIG : FAILED TO FETCH CONFIG [1]"); break;
                }
            }, (Exception error) => {
                // An exception from the fetch also frees the guard by resetting to Idle.
                state = ServiceState.Idle;
                Log.Info ("CONFIG : SBS CONFIG SERVICE FETCH ALL EXCEPTION = " + error.Message);
                Log.Info ("CONFIG : FAILED TO FETCH CONFIG [2]");
            });
        }
    }
}
