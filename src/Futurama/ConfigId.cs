/*
 * Holds string identifiers for configuration sections, plus two key names, as compile-time
 * constants so callers compare or look up sections without repeating literals. Each value is the
 * lowercase key text itself. Most values follow their constant name, but some do not, such as
 * BOOSTS, whose value is "game_boosts".
 */
namespace Alsanor.Futurama
{
    public class ConfigId 
    {
        public const string GENERAL = "general";
        public const string SETTINGS = "settings";
        public const string SETTINGS_VIEW = "settings_view";
        public const string SETTINGS_PROGRESSIVE = "settings_progressive";
        public const string SETTINGS_ADAPTIVE_DIFFICULTY = "settings_adaptive_difficulty";
        public const string SETTINGS_SMART_REFILL = "settings_smart_refill";
        public const string SETTINGS_RELEASE_DATES = "settings_release_dates";
        public const string SETTINGS_AB_TESTS  = "settings_ab_tests";
        public const string SETTINGS_TWITCHER = "settings_twitcher";
        public const string SETTINGS_ADSPIN = "settings_adspin";
        public const string SETTINGS_DIAMOND_WHEEL = "settings_diamond_wheel";
        public const string SETTINGS_DEEPLINKS = "settings_deeplinks";
        public const string LEVELS = "levels";
        public const string WORLDS = "worlds";
        public const string PRICING = "pricing";
        public const string UI = "ui";
        public const string UI_LEVELEDITOR = "ui_leveleditor";
        public const string UI_SCREENVIEWER = "ui_screenviewer";
        public const string TUTORIALS = "tutorials";
        public const string BOOSTS = "game_boosts";
        public const string TWITCHER = "twitcher";
        public const string CDN = "cdn";
        public const string EVENTS = "events";
        public const string OFFERS = "offers";
        public const string OFFERS_PACKAGES = "offers_packages";
        public const string COLLECTIONS = "collections";
        public const string SHIPS = "ships";
    }

    /// <summary>
    /// Key names for values inside configuration data. Because these are const, a changed value is
    /// baked into any assembly that referenced it at compile time, so that assembly needs a rebuild
    /// too.
    /// </summary>
    public class ConfigKeys 
    {
        public const string CONFIG_VERSION = "configVersion";
        public const string FORCE_UPDATE = "forceUpdate";
    }
}
