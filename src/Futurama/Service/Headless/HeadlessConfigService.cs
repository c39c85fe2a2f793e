/*
 * Config service that works from local JSON files under "../../configs/", relative to the working
 * directory. Injection calls Init after construction. Init resets state to Idle, creates the map
 * and loads each listed config by name, and LoadConfig sets updatePending to true. GetConfig
 * serves from that map and reads a missing name from disk on first use. FetchConfigs is empty, and
 * abTestGroups is always the empty string.
 */
using Alsanor.Futurama.Service;
using Alsanor.Foundation.Json;
using Alsanor.Futurama;
using System.Collections.Generic;
using System.IO;

namespace Alsanor.Futurama.Service.Headless
{
    /// <summary>
    /// Reads configs from JSON files at construction instead of fetching them. FetchConfigs does
    /// nothing; GetConfig reads a config not loaded yet, such as a world's levels, on first use.
    /// </summary>
    public class HeadlessConfigService : IConfigService
    {
        public HeadlessConfigService() {}

        public bool enforceUpdate{ get; private set; }

        public bool updatePending { get; set; }

        public bool enforcingUpdate { get; private set; }

        public ServiceState state { get; set; }

        public IDictionary<string, JSONNode> configs { get; private set; }

        public string abTestGroups
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// File.OpenRead throws if any listed file is absent, so every one of these names needs a
        /// matching "&lt;name&gt;.json" file or Init fails. After Init, updatePending is true.
        /// </summary>
        [PostConstruct]
        public void Init()
        {
            state = ServiceState.Idle;
            configs = new Dictionary<string, JSONNode>();
            LoadConfig("settings");
            LoadConfig("settings_view");
            LoadConfig("general");
            LoadConfig("worlds");
            LoadConfig("ui");
            LoadConfig("ui_leveleditor");
            LoadConfig("pricing");
            LoadConfig("tutorials");
            LoadConfig("game_boosts");
            LoadConfig("twitcher");
            LoadConfig("cdn");
            LoadConfig("settings_adaptive_difficulty");
            LoadConfig("settings_smart_refill");
            LoadConfig("settings_release_dates");
            LoadConfig("settings_progressive");
            LoadConfig("settings_ab_tests");
            LoadConfig("settings_twitcher");
            LoadConfig("settings_adspin");
            LoadConfig("settings_diamond_wheel");
            LoadConfig("settings_deeplinks");
            LoadConfig("events");
            LoadConfig("offers");
            LoadConfig("offers_packages");
            LoadConfig("collections");
            LoadConfig("ships");
        }

        public void FetchConfigs() {}

        /// <summary>
        /// A name already in the map is served from memory, so later edits to its file are not
        /// seen.
        /// </summary>
        public JSONNode GetConfig(string name)
        {
            // A name with no file gives null. Reading on first use is no config update, so
            // updatePending keeps its value.
            if (!configs.ContainsKey(name) && File.Exists("../../configs/" + name + ".json"))
            {
                bool pending = updatePending;
                LoadConfig(name);
                updatePending = pending;
            }
            JSONNode config;
            configs.TryGetValue(name, out config);
            return config;
        }

        /// <summary>
        /// Reads the whole file and parses it. The result is stored under key, or under name when
        /// key is null, and it replaces any entry already held under that key. For example,
        /// LoadConfig("worlds", "w") reads worlds.json and stores it as "w". Each call sets
        /// updatePending to true.
        /// </summary>
        public void LoadConfig(string name, string key = null)
        {
            var path = "../../configs/" + name + ".json";
            var text = "{}";
            using (FileStream fs = File.OpenRead(path))
            using (StreamReader reader = new StreamReader(fs))
            {
                text = reader.ReadToEnd();
            }
           

            // Defaults the map key to the file name, so LoadConfig("ui") is stored as "ui".
            key = key ?? name;
            configs[key] = JSON.Deserialize(text);
            updatePending = true;
            Log.Info("LOADED CONFIG <" + name + "> AS <" + key + ">");
        }
    }
}
