/*
 * Holds the fixed text keys that the game's interface uses to fetch translated strings, grouped by
 * screen or dialog. Every member is a public string constant, so there is no state and no required
 * call order. A caller hands a value to its lookup, and only the value has to match an entry in
 * the translation data; the constant's name plays no part. Keys come in three forms: complete keys
 * used as they stand, prefixes ending in an underscore that a caller extends with a suffix, and
 * format patterns with a {0} placeholder that string.Format fills. For example, WIN_MESSAGE with 7
 * gives "win_message_level007". Several prefixes plus a suffix rebuild the exact text of another
 * constant here, so two code paths can end up reading one translation entry.
 */
namespace Alsanor.Futurama
{
    /// <summary>
    /// These are const fields, so the C# compiler copies each value into every assembly that reads
    /// it. A separately built assembly keeps the old text after a value changes, until that
    /// assembly is rebuilt. As compile-time constants, they can also appear in switch cases and
    /// attribute arguments, which static readonly fields cannot. Renaming a constant changes only
    /// code. Editing its value changes which translation entry is found.
    /// </summary>
    public static class LocalizationKey
    {
        public const string UI_START_TITLE = "ui_start_title";
        
        public const string UI_START_FACEBOOK_LOGIN = "ui_start_facebook_login";
        
        public const string UI_INBOX_TITLE = "ui_inbox_title";
        
        public const string UI_INBOX_EMPTY = "ui_inbox_empty";
        
        public const string UI_INBOX_LOGIN_MESSAGE = "ui_inbox_login_message";
        
        public const string UI_INBOX_FACEBOOK_LOGIN = "ui_inbox_facebook_login";
        
        public const string UI_QUIT_TITLE = "ui_quit_title";
        
        public const string UI_QUIT_TEXT = "ui_quit_text";
        
        public const string UI_PAUSE_TITLE = "ui_pause_title";
        
        public const string UI_HELP_TITLE = "ui_help_title";
        
        public const string UI_HELP_CAPTION = "ui_help_caption";
        
        public const string UI_LOADING_TITLE = "ui_loading_title";
        
        public const string UI_ADDLIVES_TITLE = "ui_addlives_title";
        
        public const string UI_ADDlives_BUYlives_TEXT = "ui_addlives_buylives_text";
        
        public const string UI_ADDLIVES_ASKFRIENDS_TEXT = "ui_addlives_askfriends_text";
        
        public const string UI_ADDLIVES_NEXT_LIFE_IN_TEXT = "ui_addlives_next_life_in_text";
        
        public const string UI_ADDLIVES_REFILL_LIVES = "ui_addlives_refill_lives";
        
        public const string UI_ADDLIVES_WATCH_VIDEO = "ui_addlives_watch_video";
        
        public const string UI_ADDLIVES_LIVES_FULL = "ui_addlives_lives_full";
        
        public const string UI_LIVESADDED_TITLE = "ui_livesadded_title";
        
        public const string UI_LIVESADDED_PURCHASE_SUCCESSFUL_TEXT = "ui_livesadded_purchase_successful_text";
        
        public const string UI_ADDCURRENCY_TITLE = "ui_addcurrency_title";
        
        public const string UI_ADDCURRENCY_ERROR = "ui_addcurrency_caption";
        
        public const string UI_ADDCURRENCY_PAYMENT_DISABLE = "ui_addcurrency_payment_disabled";
        
        public const string UI_ADDCURRENCY_PACKAGE_EXTRA_FREE = "ui_addcurrency_package_extra_free";
        
        public const string UI_ADDCURRENCY_PACKAGE_POPULAR = "ui_addcurrency_package_popular";
        
        public const string UI_ADDCURRENCY_STARTERPACK = "ui_addcurrency_starterpack";
        
        public const string UI_GAMEHUD_MOVES = "ui_gamehud_moves";
        
        public const string UI_GAMEHUD_OBJECTIVE = "ui_gamehud_objective";
        
        public const string UI_LIVES_FULL = "ui_lives_full";
        
        public const string UI_EXTRAMOVES_TITLE = "ui_extramoves_title";
        
        public const string UI_EXTRAMOVES_MOVES = "ui_extramoves_moves";

        public const string UI_EXTRAMOVES_TITLE_ALMOST = "ui_extramoves_title_almost";

        public const string UI_EXTRAMOVES_TEXT = "ui_extramoves_text";

        public const string UI_EXTRAMOVES_TEXT_ALMOST = "ui_extramoves_text_almost";
        
        public const string UI_EXTRAHEALTH_TITLE = "ui_extrahealth_title";
        
        public const string UI_EXTRAHEALTH_TEXT = "ui_extrahealth_text";
        
        public const string UI_VICTORY_TITLE = "ui_victory_title";
        
        public const string UI_VICTORY_BUBBLE = "ui_victory_bubble";
        
        public const string UI_VICTORY_REFILL_BADGE = "ui_victory_refill_badge";
        
        public const string UI_SURRENDER_TITLE = "ui_surrender_title";
        
        public const string UI_SURRENDER_BUBBLE = "ui_surrender_bubble";
        
        public const string UI_SURRENDER_TEXT = "ui_surrender_text";
        
        public const string UI_DEFEAT_TITLE = "ui_defeat_title";
        
        public const string UI_DEFEAT_BUBBLE_LOST = "ui_defeat_bubble_lost";
        
        public const string UI_DEFEAT_BUBBLE_QUIT = "ui_defeat_bubble_quit";
        
        public const string UI_COMPANION_ACTIVATE_COLORCHANGER = "ui_companion_activate_colorchanger";
        
        public const string UI_COMPANION_ACTIVATE_COLORCOLLECT = "ui_companion_activate_colorcollect";
        
        public const string UI_COMPANION_ACTIVATE_INSTABOMB = "ui_companion_activate_instabomb";
        
        public const string UI_COMPANION_ACTIVATE_BOMBCLASSIC = "ui_companion_activate_bombclassic";
        
        public const string UI_COMPANION_ACTIVATE_STARDROID = "ui_companion_activate_stardroid";
        
        public const string UI_COMPANION_ACTIVATE_MAGNETO = "ui_companion_activate_magneto";
        
        public const string UI_COMPANION_ACTIVATE_COLUMNBURSTER = "ui_companion_activate_columnburster";
        
        public const string UI_COMPANION_ACTIVATE_ROWBURSTER = "ui_companion_activate_rowburster";
        
        public const string UI_COMPANION_ACTIVATE_SNAKE = "ui_companion_activate_snake";
        
        public const string UI_COMPANION_ACITVATE_INK_NEIGHBORS = "ui_companion_activate_inkneighbors";
        
        public const string UI_COMPANION_ACTIVATE_COLOR_BUCKET = "ui_companion_activate_colorbucket";
        
        public const string UI_COMPANION_ACTIVATE_COLOR_LIMITER = "ui_companion_activate_color_limiter";
        
        public const string UI_COMPANION_ACTIVATE_NIBBLONIAN = "ui_companion_activate_nibblonian";
        
        public const string UI_COMPANION_ACTIVATE_SHOTGUN = "ui_companion_activate_shotgun";
        
        /// <summary>
        /// Two keys for one message: a singular form and a plural form, differing only in their
        /// last word. Both need an entry so that either form can be shown.
        /// </summary>
        public const string UI_COMPANION_RUNNING_COLOR_LIMITER_SINGULAR = "ui_companion_running_color_limiter_singular";
        
        public const string UI_COMPANION_RUNNING_COLOR_LIMITER_PLURAL = "ui_companion_running_color_limiter_plural";
        
        /// <summary>
        /// Format pattern for a per-world key. The d2 specifier pads an integer to at least two
        /// digits, so string.Format(UI_BOSS_WONBANNER_TITLE, 3) yields
        /// "ui_boss_wonbanner_title_world03" and 12 yields "...world12". Because d2 sets a minimum
        /// width and not a maximum, 105 yields "...world105". The D specifier supports only
        /// integral types, so a double argument makes string.Format throw FormatException.
        /// </summary>
        public const string UI_BOSS_WONBANNER_TITLE = "ui_boss_wonbanner_title_world{0:d2}";
        
        /// <summary>
        /// Uses the same two-digit world pattern as the boss banner key but under the miniboss
        /// prefix, so world 3 gives "ui_miniboss_wonbanner_title_world03". The two families never
        /// produce the same key because their prefixes differ.
        /// </summary>
        public const string UI_MINIBOSS_WONBANNER_TITLE = "ui_miniboss_wonbanner_title_world{0:d2}";
        
        /// <summary>
        /// Equals the boss banner pattern with its "_world{0:d2}" tail removed, so it names one
        /// entry rather than one per world. It contains no braces and can be used without
        /// string.Format.
        /// </summary>
        public const string UI_BOSS_WONBANNER_TITLE_DEFAULT = "ui_boss_wonbanner_title";
        
        public const string UI_WONBANNER_TITLE = "ui_wonbanner_title";
        
        public const string UI_CONNECT_TITLE = "ui_connect_title";
        
        public const string UI_CONNECT_CAPTION = "ui_connect_caption";
        
        public const string UI_CONNECT_PREFILL = "ui_connect_prefill";
        
        public const string UI_SETTINGS_TITLE = "ui_settings_title";
        
        public const string UI_SETTINGS_SUBTITLE = "ui_settings_subtitle";
        
        public const string UI_SETTINGS_LEFT_OPTION = "ui_settings_left_option";
        
        public const string UI_SETTINGS_RIGHT_OPTION = "ui_settings_right_option";
        
        public const string UI_SETTINGS_SOUND_OPTION = "ui_settings_sound_option";
        
        public const string UI_SETTINGS_MUSIC_OPTION = "ui_settings_music_option";
        
        public const string UI_SETTINGS_DOWNLOAD_OPTION = "ui_settings_download_option";
        
        public const string UI_SETTINGS_LOW_POWER_OPTION = "ui_settings_low_power_option";
        
        public const string UI_SETTINGS_LIVES_OPTION = "ui_settings_livesfull_option";
        
        public const string UI_SETTINGS_REMINDERS_OPTION = "ui_settings_reminders_option";
        
        public const string UI_SETTINGS_NEWLEVELS_OPTION = "ui_settings_newlevels_option";
        
        public const string UI_SETTINGS_TWITCHER_OPTION = "ui_settings_twitcher_option";
        
        public const string UI_SETTINGS_SELECT_LANGUAGE = "ui_settings_select_language";
        
        public const string UI_SETTINGS_HELP = "ui_settings_help";
        
        public const string UI_SETTINGS_ACHIEVEMENTS = "ui_settings_achievements";

        public const string UI_SETTINGS_SHOW_STORY = "ui_settings_show_story";


        // HIGHSCORE
        public const string UI_HIGHSCORE_TITLE = "ui_highscore_title";

        public const string UI_HIGHSCORE_SENDALL = "ui_highscore_sendall";

        public const string UI_HIGHSCORE_YOU = "ui_highscore_you";

        public const string UI_UPDATE_TITLE = "ui_update_title";

        public const string UI_UPDATE_UPDATE = "ui_update_update";

        public const string UI_UPDATE_POSTPONE = "ui_update_postpone";

        public const string UI_UPDATE_CAPTION = "ui_update_caption";

        public const string UI_PURCHASE_IN_PROGRESS_INFO = "ui_purchase_in_progress_info";

        public const string UI_PURCHASE_FAILED_TITLE = "ui_purchase_failed_title";

        public const string UI_PURCHASE_FAILED_INFO = "ui_purchase_failed_info";

        public const string UI_PURCHASE_SUCCESSFUL_TITLE = "ui_purchase_successful_title";

        public const string UI_PURCHASE_SUCCESSFUL_INFO = "ui_purchase_successful_info";

        public const string UI_LIKE_US_TITLE = "ui_like_us_title";

        public const string UI_LIKE_US_CAPTION = "ui_like_us_caption";

        public const string UI_LIKE_US_CAPTION_UPDATE = "ui_like_us_caption_update";

        public const string UI_RATE_US_TITLE = "ui_rate_us_title";

        public const string UI_RATE_US_CAPTION = "ui_rate_us_caption";

        public const string UI_FEEDBACK_TITLE = "ui_feedback_title";

        public const string UI_FEEDBACK_CAPTION = "ui_feedback_caption";

        public const string UI_FEEDBACK_BUTTON = "ui_feedback_button";

        /// <summary>
        /// Prefix key: the trailing underscore marks that a caller appends a suffix, so
        /// UI_MFS_TITLE_ + "x" gives "ui_mfs_title_x". A prefix has no placeholder, so passing it
        /// through string.Format returns the text unchanged, and the bare prefix itself becomes the
        /// key.
        /// </summary>
        public const string UI_MFS_TITLE_ = "ui_mfs_title_";

        /// <summary>
        /// Pairs with the title prefix above. Appending the same suffix to both gives matching
        /// keys, such as "ui_mfs_title_x" and "ui_mfs_button_x".
        /// </summary>
        public const string UI_MFS_BUTTON_ = "ui_mfs_button_";

        public const string UI_NEWINTRO_LOGIN_INCENTIVE = "ui_newintro_login_incentive";

        public const string UI_TUTORIAL_GAME_COMPLETE = "ui_tutorial_game_complete";

        #region Buttons

        /// <summary>
        /// Button keys start with "button_" rather than "ui_". A complete key such as BUTTON_OK
        /// below is one entry for every place that uses it, so its translation has to fit all of
        /// them.
        /// </summary>
        public const string BUTTON_EXTRAMOVES_BUYMOVES = "button_extramoves_buymoves";

        public const string BUTTON_EXTRAMOVES_DESCRIPTION = "button_extramoves_description";

        public const string BUTTON_EXTRAMOVES_CONTINUE = "button_extramoves_continue";

        public const string BUTTON_EXTRAHEALTH_BUYHEALTH = "button_extrahealth_buyhealth";

        public const string BUTTON_EXTRAHEALTH_CONTINUE = "button_extrahealth_continue";

        public const string BUTTON_NEWINTRO_PLAY = "button_newintro_play";

        public const string BUTTON_NEWINTRO_LOGIN = "button_newintro_login";

        public const string BUTTON_ADDCURRENCY_RETRY = "button_addcurrency_retry";

        public const string BUTTON_OK = "button_ok";

        public const string BUTTON_CANCEL = "button_cancel";

        public const string BUTTON_LOADING = "button_loading";

        public const string BUTTON_PLAY = "button_play";

        public const string BUTTON_CONTINUE = "button_continue";

        public const string BUTTON_NEXT = "button_next";

        public const string BUTTON_RETRY = "button_retry";

        public const string BUTTON_REPLAY = "button_replay";

        public const string BUTTON_ACTIVATE = "button_activate";

        public const string BUTTON_LOGIN = "button_login";

        public const string BUTTON_LOGOUT = "button_logout";

        public const string BUTTON_SELECTALL = "button_selectall";

        public const string BUTTON_RATE_US = "button_rate_us";

        public const string BUTTON_DECLINE = "button_decline";

        public const string BUTTON_REMIND_ME_LATER = "button_remind_me_later";

        public const string BUTTON_SEND = "button_send";

        public const string BUTTON_FREE_OF_CHARGE = "button_free_of_charge";

        public const string BUTTON_YES = "button_yes";

        public const string BUTTON_NO = "button_no";

        #endregion
        #region Objective translations

        public const string OBJECTIVE_GEMS = "objective_gems";

        public const string OBJECTIVE_COINS = "objective_coins";

        public const string OBJECTIVE_CLEAR = "objective_clear";

        public const string OBJECTIVE_SCORE = "objective_score";

        public const string OBJECTIVE_LABEL = "objective_label";

        public const string OBJECTIVE_BOSS = "objective_boss";

        /// <summary>
        /// A format pattern, not a prefix. string.Format(OBJECTIVE, "gems") produces
        /// "objective_gems", the same text as OBJECTIVE_GEMS, so both routes read one entry.
        /// Concatenating a suffix onto this constant instead of formatting it would leave the
        /// literal "{0}" inside the key.
        /// </summary>
        public const string OBJECTIVE = "objective_{0}"; 

        /// <summary>
        /// A caller forms a colour key by appending an identifier, so "color_" + "red" becomes
        /// "color_red". The suffix is used exactly as given; nothing here adjusts its case or
        /// spacing.
        /// </summary>
        public const string COLOR = "color_"; // common translation-prefix for color names

        // general Companion related labels  
        public const string UI_COMPANION_LABEL = "ui_meowpower";

        /// <summary>
        /// Differs from UI_COMPANION_LABEL only by the trailing underscore. Appending a companion
        /// type such as "snake" gives "ui_meowpower_snake", while the label itself is the separate
        /// bare "ui_meowpower" entry.
        /// </summary>
        public const string UI_COMPANION_TYPE = "ui_meowpower_";

        // score target specific for StarQueen
        public const string UI_STAR_TARGET = "ui_star_target";

        public const string UI_FRIEND_SCORE_TARGET = "ui_friend_score_target";

        public const string UI_SCORE_TARGET = "ui_score_target";

        public const string UI_SCORE = "ui_score";

        public const string THOUSANDS_SEPARATOR = "thousands_separator";

        public const string HINT_MATCH_CORRECT_AMOUNT = "hint_match_correct_amount";

        #endregion

        // WorldMap
        public const string UI_WORLDMAP_DATE = "worldmap_date";

        // MiniMap
        public const string UI_MINIMAP_GOTOWORLD = "minimap_gotoworld";

        public const string UI_MINIMAP_LOCKED = "minimap_locked";

        public const string UI_MINIMAP_UNLOCKS = "minimap_unlocks";

        public const string UI_MINIMAP_COMING_SOON = "minimap_coming_soon";

        public const string UI_MINIMAP_DATE = "minimap_date";

        public const string UI_MINIMAP_MASTERED = "minimap_world_completed";

        // boost-buy dialog
        public const string UI_BOOST_PURCHASE_TITLE = "ui_boost_purchase_title";

        public const string UI_BOOST_PURCHASE_TIMER_HOURS_MINUTES_SECONDS = "ui_boost_purchase_timer_hours_minutes_seconds";

        /// <summary>
        /// Prefix for per-boost info keys. It is also the start of UI_BOOSTS_INFO_TITLE, so
        /// UI_BOOST_INFO + "title_bomb" and UI_BOOSTS_INFO_TITLE + "bomb" both give
        /// "boosts_info_title_bomb". A boost identifier beginning with "title_" therefore reads a
        /// title entry instead of an info entry.
        /// </summary>
        public const string UI_BOOST_INFO = "boosts_info_";

        /// <summary>
        /// Prefix for boost display names: with "bomb" it gives "boosts_name_bomb". This and the
        /// other "boosts_" prefixes carry no "ui_" at the front, so the entries they build also
        /// start with "boosts_".
        /// </summary>
        public const string UI_BOOST_NAME = "boosts_name_";

        public const string UI_BOOST_PURCHASE_NO_TIMER = "ui_boost_purchase_no_timer";

        public const string UI_BOOST_BUY = "ui_boost_buy";

        // boostshop
        public const string UI_BOOSTSHOP_TITLE = "ui_boostshop_title";

        public const string UI_BOOSTSHOP_INVENTORY = "ui_boostshop_inventory";

        public const string UI_BOOSTSHOP_ASK_FOR_HELP = "ui_boostshop_ask_for_help";

        public const string UI_BOOSTSHOP_SUCCESS_TITLE = "ui_boostshop_success_title";
        
        public const string UI_BOOSTSHOP_SUCCESS_INFO = "ui_boostshop_success_info";
        
        public const string UI_BOOSTSHOP_SUCCESS_CONTINUE = "ui_boostshop_success_continue";

        public const string UI_BOOST_TIMES = "ui_boosts_times";
        
        /// <summary>
        /// Appending the same identifier used with UI_BOOST_NAME yields the matching buy-dialog
        /// title key, e.g. "boosts_buy_title_bomb" beside "boosts_name_bomb".
        /// </summary>
        public const string UI_BOOSTS_BUY_TITLE = "boosts_buy_title_";
        
        public const string UI_BOOSTS_DESCRIPTION_ = "boosts_description_";
        
        public const string UI_SELECT_BOOSTS = "boosts_select_boosts";
        
        public const string UI_BOOST_BUBBLE_BUTTON = "ui_boost_bubble_button";

        /// <summary>
        /// Uses the plural "boosts_" and no "ui_", unlike UI_BOOST_INFO_TITLE_. For the suffix
        /// "bomb" the two constants build different keys: "boosts_info_title_bomb" here and
        /// "ui_boost_info_title_bomb" there. Switching a caller from one to the other changes which
        /// entry is read.
        /// </summary>
        public const string UI_BOOSTS_INFO_TITLE = "boosts_info_title_";

        // unlocked-popup
        public const string UI_BOOSTS_UNLOCKED_TITLE = "boosts_unlocked_title";

        /// <summary>
        /// Unlike the complete key UI_BOOSTS_UNLOCKED_TITLE above, this one expects a suffix,
        /// giving for example "boosts_unlocked_description_bomb".
        /// </summary>
        public const string UI_BOOSTS_UNLOCKED_DESCRIPTION_ = "boosts_unlocked_description_";

        public const string UI_BOOSTS_UNLOCKED_BUTTON = "boosts_unlocked_button";

        // boost-button tooltip
        public const string UI_BOOST_LOCKED_TOOLTIP = "boost_locked_tooltip";

        public const string UI_BOOST_DEACTIVATED_TOOLTIP = "boost_deactivated_tooltip";

        // boost received dialog
        public const string UI_BOOSTS_GIFT_TITLE = "boosts_gift_title";

        public const string UI_BOOSTS_GIFT_BUTTON = "boosts_gift_button";

        // pregame boost info
        public const string UI_PRE_GAME_BOOST_INFO_TITLE = "ui_pre_game_boost_info_title";

        public const string UI_PRE_GAME_BOOST_INFO_LOCKED_TITLE = "ui_pre_game_boost_info_locked_title";

        public const string UI_PRE_GAME_BOOST_INFO_LOCKED_DESCRIPTION = "ui_pre_game_boost_info_locked_description";

        //ingame info
        public const string UI_IN_GAME_BOOST_INFO_BUTTON = "ui_ingame_boost_info_button";

        public const string UI_BOOST_INFO_TITLE_ = "ui_boost_info_title_";

        public const string UI_SKIP = "ui_skip";

        // ship names
        public const string CHARACTER_ = "character_"; 
        
        /// <summary>
        /// Prefix for a request title. With a request kind "x" it gives "fb_request_title_x". The
        /// message prefix below takes the same suffix, so each kind has its own title entry and
        /// message entry.
        /// </summary>
        public const string FB_REQUEST_TITLE_ = "fb_request_title_";
        
        public const string FB_REQUEST_MESSAGE_ = "fb_request_message_";

        // Worldname for maps and story
        public const string WORLD_NAME = "{0}_name";

        // Cascade achev reward
        public const string UI_CASCADEREWARD = "ui_cascadereward_";

        // companion charged
        public const string UI_COMPANION_CHARGED = "ui_companion_charged_";

        // reshuffle dialog
        public const string UI_RESHUFFLE_MESSAGE = "ui_reshuffle_message";

        // identityconflict dialog - Facebook-Login switch for another account
        public const string UI_IDENTITYCONFLICT_TITLE = "ui_identityconflict_title";

        public const string UI_IDENTITYCONFLICT_DESCRIPTION = "ui_identityconflict_description";

        public const string UI_IDENTITYCONFLICT_CONTINUE = "ui_identityconflict_continue";

        public const string UI_IDENTITYCONFLICT_SWITCH_TO_NEW = "ui_identityconflict_switch_to_new";

        public const string UI_IDENTITYCONFLICT_SWITCH_TO_EXISTING = "ui_identityconflict_switch_to_existing";

        // default chat message ship will say in win-dialog
        public const string WIN_MESSAGE = "win_message_level{0:d3}";

        // boss-battle indicators
        public const string UI_BOSSBATTLE_BOSS_TURN = "ui_bossbattle_boss_turn";

        public const string UI_BOSSBATTLE_YOUR_TURN = "ui_bossbattle_your_turn";

        // end of content dialog
        public const string UI_END_OF_CONTENT_TITLE = "ui_end_of_content_title";

        public const string UI_END_OF_CONTENT_COUNTDOWN_CAPTION = "ui_end_of_content_countdown_caption";

        public const string UI_END_OF_CONTENT_NO_COUNTDOWN_CAPTION = "ui_end_of_content_offline_caption";

        public const string UI_END_OF_CONTENT_LOWER_CAPTION = "ui_end_of_content_lower_caption";

        // content missing screen
        public const string UI_CONTENTMISSING_TITLE = "ui_contentmissing_title";

        public const string UI_CONTENTMISSING_INFO = "ui_contentmissing_info"; // info for missing packages and forced update

        public const string UI_CONTENTMISSING_BUTTON_RETRY = "ui_contentmissing_button_retry";

        public const string UI_CONTENTMISSING_EARLY_DOWNLOAD = "ui_contentmissing_earlydownload";

        public const string UI_CONTENTMISSING_DOWNLOADING = "ui_contentmissing_downloading";

        public const string UI_CONTENTMISSING_REQUIRED = "ui_contentmissing_required";

        /// <summary>
        /// Equals UI_CONTENTMISSING_EARLY_DOWNLOAD's value with "_mobile" appended. The two are
        /// separate entries whose keys differ only by that tail, so changing one value without the
        /// other breaks the naming link between them.
        /// </summary>
        public const string UI_CONTENTMISSING_EARLY_DOWNLOAD_MOBILE = "ui_contentmissing_earlydownload_mobile";

        public const string UI_CONTENTMISSING_YES = "ui_contentmissing_yes";

        public const string UI_CONTENTMISSING_REMINDME = "ui_contentmissing_remindme";

        public const string UI_CONTENTMISSING_ALWAYS = "ui_contentmissing_always";

        public const string UI_CONTENTMISSING_WIFIONLY = "ui_contentmissing_wifionly";

        public const string UI_CONTENTMISSING_DOWNLOAD = "ui_contentmissing_download";

        public const string UI_CONTENTMISSING_UPDATE_REQUIRED = "ui_contentmissing_update_required";

        public const string UI_CONTENTMISSING_UPDATE_APP_NOW = "ui_contentmissing_update_now";

        public const string UI_CONTENTMISSING_DOWNLOADING_PACKAGES = "ui_contentmissing_downloading_packages";

        /// <summary>
        /// Four complete keys, one label each for days, hours, minutes and seconds. A countdown
        /// that shows every unit reads all four entries.
        /// </summary>
        public const string UI_COUNTDOWN_LABEL_DAYS = "ui_countdown_label_days";

        public const string UI_COUNTDOWN_LABEL_HOURS = "ui_countdown_label_hours";

        public const string UI_COUNTDOWN_LABEL_MINUTES = "ui_countdown_label_minutes";

        public const string UI_COUNTDOWN_LABEL_SECONDS = "ui_countdown_label_seconds";

        // StoryBook
        public const string UI_STORYBOOK_TITLE = "ui_storybook_title";

        public const string UI_STORYBOOK_LOCKED_TITLE = "ui_storybook_locked_title";

        public const string UI_STORYBOOK_LOCKED_BODY = "ui_storybook_locked_body";

        /// <summary>
        /// A prefix: UI_STORYBOOK_TITLE's value plus an underscore. Appending a page identifier
        /// such as "1" gives "ui_storybook_title_1", while the bare "ui_storybook_title" stays a
        /// separate entry.
        /// </summary>
        public const string UI_STORYBOOK_UNLOCKED_TITLE = "ui_storybook_title_";

        /// <summary>
        /// Body prefix that matches the title prefix above. The same suffix yields
        /// "ui_storybook_body_1" next to "ui_storybook_title_1".
        /// </summary>
        public const string UI_STORYBOOK_UNLOCKED_BODY = "ui_storybook_body_";

        public const string UI_STORYBOOK_OVERLAY_FAILED = "ui_storybook_overlay_failed";

        public const string UI_STORYBOOK_OVERLAY_DOWNLOADING = "ui_storybook_overlay_downloading";

        // AdSpin-dialog
        public const string UI_ADSPIN_FIRST_SPIN = "ui_adspin_firstspin";

        public const string UI_ADSPIN_NEWSESSION_1 = "ui_adspin_newsession_1";

        public const string UI_ADSPIN_NEWSESSION_2 = "ui_adspin_newsession_2";

        public const string UI_ADSPIN_SPINNING_1 = "ui_adspin_whilespinning_1";

        public const string UI_ADSPIN_SPINNING_2 = "ui_adspin_whilespinning_2";

        public const string UI_ADSPIN_AFTERSPIN_COOLDOWN = "ui_adspin_afterspin_cooldown";

        public const string UI_ADSPIN_AFTERSPIN_NOADS1 = "ui_adspin_afterspin_noads_1";

        public const string UI_ADSPIN_AFTERSPIN_NOADS2 = "ui_adspin_afterspin_noads_2";

        public const string UI_ADSPIN_REPLAY_1 = "ui_adspin_samesession_1";

        public const string UI_ADSPIN_REPLAY_2 = "ui_adspin_samesession_2";

        public const string UI_ADSPIN_TITLE = "ui_adspin_title";

        public const string UI_ADSPIN_MINS = "ui_adspin_mins";

        public const string UI_ADSPIN_SPIN = "ui_adspin_spin";

        public const string UI_ADSPIN_OFFLINE = "ui_adspin_offline";

        /// <summary>
        /// string.Format(UI_ADSPIN_REWARD, 2) gives "ui_adspin_reward_2". With no format specifier,
        /// the argument's ToString result is inserted as is, so an int or a string both work, and a
        /// defined enum member inserts its name rather than its number.
        /// </summary>
        public const string UI_ADSPIN_REWARD = "ui_adspin_reward_{0}";

        /// <summary>
        /// Jackpot counterpart of the reward pattern: the same argument 2 gives
        /// "ui_adspin_jackpot_2", a separate entry.
        /// </summary>
        public const string UI_ADSPIN_JACKPOT = "ui_adspin_jackpot_{0}";

        // CashSpin-dialog
        public const string UI_CASHSPIN_FIRST_SPIN = "ui_cashspin_firstspin";

        /// <summary>
        /// The ad spin has fixed _1 and _2 new-session keys, but the cash spin builds this key from
        /// an argument. string.Format(UI_CASHSPIN_NEWSESSION, 1) gives "ui_cashspin_newsession_1",
        /// so every number a caller passes needs its own entry.
        /// </summary>
        public const string UI_CASHSPIN_NEWSESSION = "ui_cashspin_newsession_{0}";

        public const string UI_CASHSPIN_SPINNING_1 = "ui_cashspin_whilespinning_1";

        public const string UI_CASHSPIN_SPINNING_2 = "ui_cashspin_whilespinning_2";

        public const string UI_CASHSPIN_REWARD_UNLIMITEDLIVES_MINUTES = "ui_cashspin_reward_unlimitedlives_minutes";

        public const string UI_CASHSPIN_REWARD_UNLIMITEDLIVES_HOUR = "ui_cashspin_reward_unlimitedlives_hour";

        /// <summary>
        /// Formatting this pattern with "unlimitedlives_hour" or "unlimitedlives_minutes" produces
        /// exactly the values of the two unlimited-lives constants above. Those entries can
        /// therefore be reached directly or through the pattern.
        /// </summary>
        public const string UI_CASHSPIN_REWARD = "ui_cashspin_reward_{0}";

        public const string UI_CASHSPIN_AFTERSPIN = "ui_cashspin_afterspin_{0}";

        public const string UI_CASHSPIN_TITLE_ADDITION = "ui_cashspin_title_addition";

        public const string UI_CASHSPIN_TITLE = "ui_cashspin_title";

        public const string UI_CASHSPIN_MINS = "ui_cashspin_mins";

        public const string UI_CASHSPIN_H = "ui_cashspin_jackpotprize_h";

        public const string UI_CASHSPIN_SPIN = "ui_adspin_spin";

        public const string UI_CASHSPIN_HRS = "ui_cashspin_hrs";

        public const string UI_CASHSPIN_HR = "ui_cashspin_hr";

        public const string UI_SPIN_FREE = "ui_spin_free";

        // Starterpack
        public const string UI_STARTERPACK_GOTO_BUTTON = "ui_starterpack_goto_button";

        
        // Twitcher
        
//UI Main texts
        public const string TWITCHER_TWITCH = "twitch_{0}";

        /// <summary>
        /// The placeholder sits in the middle: string.Format(TWITCHER_REALNAME, "abc") gives
        /// "twitcher_abc_realname". The name and bio patterns below take the same argument to give
        /// "twitcher_abc_twitchername" and "twitcher_abc_bio".
        /// </summary>
        public const string TWITCHER_REALNAME = "twitcher_{0}_realname";

        public const string TWITCHER_TWITCHERNAME = "twitcher_{0}_twitchername";

        public const string TWITCHER_BIO = "twitcher_{0}_bio";

        public const string TWITCHER_SHARE_BUTTON = "twitcher_share";

        public const string TWITCHER_SHARE_TEXT = "twitcher_share_text";

        public const string TWITCHER_START_FOLLOWING = "twitcher_start_following";

        public const string TWITCHER_HOME = "twitcher_home";

        public const string TWITCHER_CONTACTS = "twitcher_contacts"; //"Contacts" Tooltip
//Notifications
        public const string TWITCHER_LIKES_NONE = "twitcher_likes_none";

        public const string TWITCHER_LIKES_SINGLE_NAME = "twitcher_likes_single_name";

        public const string TWITCHER_LIKES_MULTIPLE_NAMES = "twitcher_likes_multiple_names";

        public const string TWITCHER_LIKES_MULTIPLE_NAMES_AND_ONE_OTHER = "twitcher_likes_multipe_names_and_one_other";

        public const string TWITCHER_LIKES_MULTIPLE_NAMES_AND_MULTIPLE_OTHERS = "twitcher_likes_multiple_names_and_multiple_others";

        public const string TWITCHER_LIKES_MULTIPLE_OTHERS = "twitcher_likes_multiple_others";

        public const string TWITCHER_LIKES_ONE_OTHER = "twitcher_likes_one_other";

        public const string TWITCHER_DATE_NOW = "twitcher_date_now";

        public const string TWITCHER_DATE_MINUTES = "twitcher_date_minutes";

        public const string TWITCHER_DATE_HOURS = "twitcher_date_hours";

        public const string TWITCHER_DATE_DAYS = "twitcher_date_days";

        public const string NOTIFICATION_TWITCHER_TITLE = "notification_twitcher_title";

        public const string NOTIFICATION_TWITCHER_FORMAT = "notification_twitcher_format";


        // Screenshotting
        public const string SCREENSHOT_LOADING = "screenshot_loading";

        public const string SCREENSHOT_TIMEOUT = "screenshot_timeout";

        // Collections
        
        //Common
        public const string UI_COLLECTIONS_RESET_TIME = "ui_collections_reset";

        //Iap-Shop
        public const string COLLECTIONS_STORE_TITLE = "ui_collections_shop_title";

        /// <summary>
        /// Per-pack name prefix, so "small" gives "ui_collections_shop_small". The same text also
        /// starts the includes, buy-button and offer keys in this group. A pack identifier of
        /// "includes" would therefore rebuild UI_COLLECTIONS_PACK_INCLUDES and read that entry.
        /// </summary>
        public const string UI_COLLECTIONS_PACK_NAME = "ui_collections_shop_";

        public const string UI_COLLECTIONS_PACK_INCLUDES = "ui_collections_shop_includes";

        public const string UI_COLLECTIONS_PACK_BUY = "ui_collections_shop_button_buy";

        public const string UI_COLLECTIONS_SHOP_OFFER_TITLE = "ui_collections_shop_offer_title";

        public const string UI_COLLECTIONS_SHOP_OFFER_TIMER = "ui_collections_shop_offer_timer";

        //Collectibles
        public const string UI_COLLECTIBLE_CARD_NAME = "ui_collectible_card_name_";

        /// <summary>
        /// Card texts use three prefixes: name, quote and author. One card identifier appended to
        /// each gives three entries, e.g. "ui_collectible_card_quote_7" and
        /// "ui_collectible_card_author_7".
        /// </summary>
        public const string UI_COLLECTIBLE_CARD_QUOTE = "ui_collectible_card_quote_";

        public const string UI_COLLECTIBLE_CARD_AUTHOR = "ui_collectible_card_author_";

        public const string UI_COLLECTIBLE_REVEAL_DUPLICATE = "ui_collectible_reveal_duplicate";

        public const string UI_COLLECTIBLE_REVEAL_NEW = "ui_collectible_reveal_new";

        /// <summary>
        /// Complete key for the rarity label itself. Each tier constant below is this value plus
        /// "_" and a tier word, e.g. "ui_collectible_rarity_rare". The label and the tiers are
        /// distinct entries even though they share a start.
        /// </summary>
        public const string UI_COLLECTIBLE_TIER = "ui_collectible_rarity";

        public const string UI_COLLECTIBLE_TIER_COMMON = "ui_collectible_rarity_common";

        public const string UI_COLLECTIBLE_TIER_UNCOMMON = "ui_collectible_rarity_uncommon";

        public const string UI_COLLECTIBLE_TIER_RARE = "ui_collectible_rarity_rare";

        public const string UI_COLLECTIBLE_TIER_VERY_RARE = "ui_collectible_rarity_veryrare";

        public const string UI_COLLECTIBLE_TIER_LEGENDARY = "ui_collectible_rarity_legendary";
        
        /// <summary>
        /// Same layout as the rarity keys: a bare "ui_collectible_state" label plus four state keys
        /// that extend it with "_uncollected", "_traded", "_collected" and "_locked".
        /// </summary>
        public const string UI_COLLECTIBLE_CARD_STATE = "ui_collectible_state";
        
        public const string UI_COLLECTIBLE_CARD_UNCOLLECTED_UNKNOWN = "ui_collectible_state_uncollected";
        
        public const string UI_COLLECTIBLE_CARD_TRADED= "ui_collectible_state_traded";
        
        public const string UI_COLLECTIBLE_CARD_COLLECTED= "ui_collectible_state_collected";
        
        public const string UI_COLLECTIBLE_CARD_LOCKED= "ui_collectible_state_locked";

        //CollectibleRevealDialog
        public const string UI_COLLECTIBLE_DETAILS_TITLE = "ui_collectible_details_title";

        public const string UI_COLLECTIBLE_DETAILS_BUTTON = "ui_collectible_details_button";

        public const string UI_COLLECTIBLE_DETAILS_UNKNOWN = "ui_collectible_details_unknown";

        //Overview

        public const string UI_COLLECTIONS_OVERVIEW_TITLE = "ui_collections_overview_title";

        public const string UI_COLLECTIONS_OVERVIEW_BUTTON_GETMORE = "ui_collections_overview_button_getmore";

        public const string UI_COLLECTIONS_OVERVIEW_BUTTON_NEW = "ui_collections_overview_button_new";

        //RewardsDialog

        public const string UI_COLLECTIBLE_CLAIM_REWARDS_TITLE = "ui_collectible_claim_rewards_title";

        //RewardInfoDialog

        public const string UI_COLLECTIONS_REWARDINFO_REWARDRECEIVED = "ui_collections_rewardinfo_rewardreceived";

        public const string UI_COLLECTIONS_REWARD_1CARD = "ui_collections_reward_1card";

        public const string UI_COLLECTIONS_REWARD_MULTIPLECARDS = "ui_collections_reward_multiplecards";

        public const string UI_COLLECTIONS_REWARD_EXTRALIVE = "ui_collections_reward_extralive";

        public const string UI_COLLECTIONS_REWARD_EXTRACARD = "ui_collections_reward_extracard";

        public const string UI_COLLECTIONS_REWARD_DAILYBAREXTENSION = "ui_collections_reward_dailybarextension";

        public const string UI_COLLECTIONS_REWARD_CURRENCY = "ui_collections_reward_currency";

        public const string UI_COLLECTIONS_REWARD_UNLIMITED_LIVES = "ui_collections_infinitelives";

        public const string UI_COLLECTIBLE_REWARDINFO_INFO = "ui_collections_rewardinfo_info";

        public const string UI_COLLECTIBLE_REWARDINFO_LOCKED = "ui_collections_rewardinfo_locked";

        public const string UI_COLLECTIBLE_REWARD_LOCKED = "ui_collections_reward_locked";

        /// <summary>
        /// Three keys for an unlimited-lives duration: minutes only, hours only, and minutes with
        /// hours. The offer group later has a trio with the same endings under "ui_offer_item_",
        /// kept as separate entries.
        /// </summary>
        public const string UI_COLLECTIONS_REWARD_UNLIMITED_LIVES_MIN = "ui_collections_reward_unlimited_lives_min";

        public const string UI_COLLECTIONS_REWARD_UNLIMITED_LIVES_HOURS = "ui_collections_reward_unlimited_lives_hours";

        public const string UI_COLLECTIONS_REWARD_UNLIMITED_LIVES_MIN_HOURS = "ui_collections_reward_unlimited_lives_min_hours";

        /// <summary>
        /// General prefix whose appended suffix picks the entry. "1card" or "extralive" rebuild
        /// exactly the values of UI_COLLECTIONS_REWARD_1CARD and UI_COLLECTIONS_REWARD_EXTRALIVE,
        /// so a suffix equal to one of those words reads that same entry.
        /// </summary>
        public const string UI_COLLECTIONS_REWARD_SHIP = "ui_collections_reward_";

        //Buttons
        public const string UI_COLLECTIONS_BUTTON_TRADE_IN = "ui_collections_button_tradein";

        public const string UI_COLLECTIONS_BUTTON_CLAIM = "ui_collections_button_claim";

        //World Names
        public const string UI_COLLECTION_NAME = "ui_collection_name_";

        public const string UI_COLLECTION_EPISODE = "ui_collectible_episode";

        // Starterpack        
        public const string UI_STARTERPACK_TITLE = "ui_starterpack_title";

        public const string UI_STARTERPACK_DESCRIPTION = "ui_starterpack_description";

        /// <summary>
        /// Three timer keys: singular, plural and less than one. The offer timers below use the
        /// same endings under "ui_offer_timer_" as their own entries.
        /// </summary>
        public const string UI_STARTERPACK_TIMER_SINGULAR = "ui_starterpack_timer_singular";

        public const string UI_STARTERPACK_TIMER_PLURAL = "ui_starterpack_timer_plural";

        public const string UI_STARTERPACK_TIMER_LESSTHANONE = "ui_starterpack_timer_lessthanone";

        public const string UI_STARTERPACK_DISCOUNT_AMOUNT = "ui_starterpack_discount_amount";

        // ClimberContinue-dialog        
        public const string UI_CLIMBERCONTINUE_TITLE = "ui_climbercontinue_title";

        public const string UI_CLIMBERCONTINUE_DESCRIPTION = "button_climbercontinue_description";

        public const string BUTTON_CLIMBERCONTINUE_BUYCONTINUE = "button_climbercontinue_buycontinue";

        public const string BUTTON_CLIMBERCONTINUE_CONTINUE = "button_climbercontinue_continue";

        // ComicContext-dialog
        public const string UI_COMICCONTEXT_CONTINUE = "ui_comiccontext_continue";

        public const string UI_COMICCONTEXT_SHARE = "ui_comiccontext_share";

        public const string UI_COMICCONTEXT_REPLAY = "ui_comiccontext_replay";

        public const string UI_COMICCONTEXT_QUIT = "ui_comiccontext_quit";

        public const string COMIC_SHARE_TEXT = "comic_share_text";


        // Events
        public const string UI_EVENT_INFO_CLOSE_BUTTON = "ui_event_info_close_button";

        public const string UI_EVENT_INFO_COUNTDOWN_LABEL = "ui_event_info_countdown_label";

        public const string UI_EVENT_APPHUD_BUTTON = "ui_event_apphud_button";
        
        public const string UI_OFFER_TIMER_SINGULAR = "ui_offer_timer_singular";

        public const string UI_OFFER_TIMER_PLURAL = "ui_offer_timer_plural";

        public const string UI_OFFER_TIMER_LESSTHANONE = "ui_offer_timer_lessthanone";

        public const string UI_OFFER_ITEM_UNLIMITED_LIVES_MIN = "ui_offer_item_unlimited_lives_min";

        public const string UI_OFFER_ITEM_UNLIMITED_LIVES_HOURS = "ui_offer_item_unlimited_lives_hours";

        public const string UI_OFFER_ITEM_UNLIMITED_LIVES_MIN_HOURS = "ui_offer_item_unlimited_lives_min_hours";

        public const string UI_OFFER_DISCOUNT_STICKER = "ui_offer_discount_sticker";

        public const string UI_OFFER_APPHUD_BUTTON = "ui_offer_apphud_button";


        /// <summary>
        /// All four story-toggle constants carry "ui_readerdetection_" values. Lookups go by value,
        /// so these texts live under the readerdetection keys in the translation data.
        /// </summary>
        public const string UI_DISABLE_STORY_TITLE = "ui_readerdetection_title";

        public const string UI_DISABLE_STORY_CAPTION = "ui_readerdetection_description";

        public const string UI_DISABLE_STORY_ENABLE_BUTTON = "ui_readerdetection_buttonnohide";

        public const string UI_DISABLE_STORY_DISABLE_BUTTON = "ui_readerdetection_buttonhide";

        // DeepLinking
        public const string UI_DEEPLINK_MESSAGE = "ui_deeplink_message_";

        public const string UI_DEEPLINK_OK = "ui_deeplink_ok";
        
        /// <summary>
        /// Equals the UI_DEEPLINK_MESSAGE prefix plus "alreadyclaimed". A deep-link message built
        /// from that prefix with the suffix "alreadyclaimed" reads this same entry.
        /// </summary>
        public const string UI_DEEPLINK_MESSAGE_ALREADYCLAIMED = "ui_deeplink_message_alreadyclaimed";

        //ShipSelector
        public const string UI_SHIP_SELECTOR_TITLE = "ui_ship_selector_title";

        public const string UI_SHIP_SELECTOR_SELECT_BUTTON = "ui_ship_selector_select_button";

        public const string UI_SHIP_SELECTOR_EQUIPPED_BUTTON = "ui_ship_selector_equipped_button";

        public const string UI_SHIP_SELECTOR_CARDS_BUTTON = "ui_ship_selector_cards_button";

        /// <summary>
        /// string.Format(UI_SHIP_SELECTOR_SHIP_NAME, 2) gives "ui_ship_selector_ship_name_2". The
        /// unlock-info pattern below takes the same argument and gives
        /// "ui_ship_selector_unlock_info_2".
        /// </summary>
        public const string UI_SHIP_SELECTOR_SHIP_NAME = "ui_ship_selector_ship_name_{0}";

        public const string UI_SHIP_SELECTOR_UNLOCK_INFO = "ui_ship_selector_unlock_info_{0}";
        
        //Facebook Login
        public const string UI_FACEBOOK_POPUP_TITLE = "ui_facebook_popup_title";

        public const string UI_FACEBOOK_POPUP_DESCRIPTION = "ui_facebook_popup_description";

        public const string UI_FACEBOOK_POPUP_INFO = "ui_facebook_popup_info";

        public const string UI_FACEBOOK_POPUP_FREE_LABEL = "ui_facebook_popup_free_label";

        public const string UI_FACEBOOK_POPUP_BUTTON = "ui_facebook_popup_button";

        public const string UI_FACBEOOK_LOGIN_SUCCESSFUL_TITLE = "ui_facebook_login_successful_title";

        public const string UI_FACBEOOK_LOGIN_SUCCESSFUL_DESCRIPTION = "ui_facebook_login_successful_description";

        public const string UI_FACBEOOK_LOGIN_SUCCESSFUL_BUTTON = "ui_facebook_login_successful_button";
        
        
        public const string UI_DAILY_BUCKS_CLAIM_TITLE = "ui_daily_bucks_claim_title";
        
        public const string UI_DAILY_BUCKS_CLAIM_BUTTON = "ui_daily_bucks_claim_button";
        
        public const string UI_DAILY_BUCKS_CLAIM_INFO_NEXT = "ui_daily_bucks_claim_info_next";
        
        
        //Daily bucks offer
        public const string UI_ADDCURRENCY_DAILY_BUCKS_TITLE = "ui_addcurrency_daily_bucks";
        
        /// <summary>
        /// Extends UI_ADDCURRENCY_DAILY_BUCKS_TITLE's value "ui_addcurrency_daily_bucks" with
        /// "_description". The running variant below adds "_running" on top, so the three keys grow
        /// from one shared start.
        /// </summary>
        public const string UI_ADDCURRENCY_DAILY_BUCKS_DESCRIPTION = "ui_addcurrency_daily_bucks_description";
        
        public const string UI_ADDCURRENCY_DAILY_BUCKS_DESCRIPTION_RUNNING = "ui_addcurrency_daily_bucks_description_running";
        
        public const string UI_ADDCURRENCY_DAILY_BUCKS_UPTO = "ui_addcurrency_daily_bucks_upto";
        
        public const string UI_ADDCURRENCY_DAILY_BUCKS_TIME_LEFT = "ui_addcurrency_daily_bucks_time_left";
        
        /// <summary>
        /// Its value is UI_START_FACEBOOK_LOGIN's value with "_description" appended, so the two
        /// keys differ only by that tail.
        /// </summary>
        public const string UI_FACEBOOK_DESCRIPTION = "ui_start_facebook_login_description";
        
        public const string UI_DAILY_BUCKS_INFO_TITLE = "ui_daily_bucks_info_title";
        
        public const string UI_DAILY_BUCKS_INFO_DESCRIPTION1 = "ui_daily_bucks_info_description1";
        
        public const string UI_DAILY_BUCKS_INFO_DESCRIPTION2 = "ui_daily_bucks_info_description2";
        
        public const string UI_DAILY_BUCKS_INFO_DESCRIPTION3 = "ui_daily_bucks_info_description3";
        
        /// <summary>
        /// Shares its start "ui_daily_bucks_info_description" with the three numbered description
        /// keys above. Appending "1" gives the first of those, and appending "_upto" gives this
        /// badge key.
        /// </summary>
        public const string UI_DAILY_BUCKS_INFO_BADGE = "ui_daily_bucks_info_description_upto";
    }
}
