/*
 * Loads the JSON string table for one language from Resources and returns localized text for keys,
 * with optional string.Format arguments. Lookup checks, in order, the registered
 * LocalizationContexts for the current language (newest first), the current-language map, a
 * default-language map shared by all instances, and finally the key itself. SetLanguage first
 * normalises the requested code to a supported one. When that code differs from the current
 * language or the map is empty, it swaps in a freshly read map and sets the thread culture. The
 * first instance to wake reads the shared default map, and the last instance destroyed releases
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Generic.Extensions;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class LocalizationService : MonoBehaviour, ILocalizationService
    {
        /// <summary>
        /// Static, so every instance shares one copy of the default-language strings.
        /// _instanceCount decides when that copy is dropped.
        /// </summary>
        private static Dictionary<string, string> _defaultMap = null;

        public const string NO_LANGUAGE_SET = "__none__";

        private static int _instanceCount = 0;

        public string currentLanguage { get; private set; }

        private Dictionary<string, string> _map = new Dictionary<string, string>();
        private List<string> _localizationContextIds = new List<string>();
        private List<LocalizationContext> _localizationContexts = new List<LocalizationContext>();
        
        public Dictionary<string, string> map
        {
            get { return _map; }
        }
        
        public bool initializeWithLanguageOnAwake;
        
        private void Awake()
        {
            _instanceCount++;

            currentLanguage = NO_LANGUAGE_SET;

            if (_defaultMap == null)
            {
                // A successful read also sets currentLanguage to DEFAULT_LANG, overriding the
                // NO_LANGUAGE_SET assigned just before. Only the first instance takes this path.
                _defaultMap = ReadDataFromBundle(LocalizationConstant.DEFAULT_LANG);

                if (_defaultMap == null)
                {
                    Alsanor.Futurama.Log.Error("LOCALIZATION : FAILED TO READ DEFAULT DATA FOR LANGUAGE " + LocalizationConstant.DEFAULT_LANG, string.Empty);

                    _defaultMap = new Dictionary<string, string>();
                }
            }

            if (initializeWithLanguageOnAwake)
            {
                // Runs only when the inspector flag is set. Otherwise _map stays empty until
                // SetLanguage is called, and lookups fall back to the default map.
                SetLanguage(GetSystemOrDefaultLanguage(), true);
            }
        }

        private void OnDestroy()
        {
            _instanceCount--;

            if (_instanceCount == 0)
            {
                // we unset the default map
                _defaultMap = null;
            }
        }

        public string GetSystemOrDefaultLanguage()
        {
            string lang = Alsanor.Utils.Language.SystemLanguageISOCode(Application.systemLanguage);
            // A null or empty code falls back to DEFAULT_LANG.
            lang = (!string.IsNullOrEmpty(lang)) ? lang : LocalizationConstant.DEFAULT_LANG;
            return lang;
        }

        public void SetLanguage(string languageIsoCode, bool loadData = true)
        {
            if (languageIsoCode == NO_LANGUAGE_SET)
            {
                languageIsoCode = GetSystemOrDefaultLanguage();
            }

            // For example, "ja" becomes "en", while "pt" stays "pt".
            if (!LocalizationConstant.SUPPORTED_LANGUAGES.Contains(languageIsoCode))
            {
                languageIsoCode = LocalizationConstant.DEFAULT_LANG;
            }

            if (loadData)
            {
                // Also reloads when the map is empty. This covers the first call after Awake even
                // when currentLanguage already matches.
                bool shouldLoadData = (languageIsoCode != currentLanguage) || (_map.Count == 0);
                if (shouldLoadData)
                {
                    Alsanor.Futurama.Log.Info("LOCALIZATION : SETTING LANGUAGE TO " + languageIsoCode);

                    var data = ReadDataFromBundle(languageIsoCode);
                    lock (_map)
                    {
                        _map = data;
                    }

                    if (LocalizationConstant.cultureNameForLanguage.ContainsKey(languageIsoCode))
                    {
                        // Changes only the calling thread's culture, which governs later
                        // culture-dependent formatting on that thread.
                        Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(LocalizationConstant.cultureNameForLanguage[languageIsoCode]);	
                    }
                    else
                    {
                        Log.WarningFormat("UNABLE TO SET CULTURE FOR {0}. THE KEY IS MISSING IN THE LOOK-UP DICTIONARTY.", languageIsoCode);
                    }
                }
            }
        }

        public string GetText(string key, params object[] values)
        {
            return GetTextValue(key, values);
        }

        public bool HasKey(string key)
        {
            // first look into the global map
            bool hasKeyInCurrentMap = false;
            lock (_map)
            {
                // Unlike GetText, this check does not consult the shared default map.
                hasKeyInCurrentMap = _map.ContainsKey(key);
            }
            
            // if not found global look into the local contexts
            if (!hasKeyInCurrentMap)
            {
                foreach(var localizationContext in _localizationContexts)
                {
                    if(localizationContext.HasKey(currentLanguage, key) == true)
                    {
                        hasKeyInCurrentMap = true;
                        break;
                    }
                }
            }
            
            return hasKeyInCurrentMap;
        }

        public void AddContext(string contextId, LocalizationContext context) 
        {
            // Adding an id that already exists replaces its context in place and keeps its
            // position in the search order.
            if (_localizationContextIds.Contains(contextId))
            {
                int contextIndex = _localizationContextIds.IndexOf(contextId);		
                _localizationContexts[contextIndex] = context;
	            return;
            }
            
            // The two lists stay index-aligned, so a context and its id always share the same
            // index.
            _localizationContexts.Add(context);
            _localizationContextIds.Add(contextId);
        }
        
        public void RemoveContext(string contextId)
        {
            if (_localizationContextIds.Contains(contextId))
            {
                int contextIndex = _localizationContextIds.IndexOf(contextId);
                _localizationContexts.RemoveAt(contextIndex);		
                _localizationContextIds.RemoveAt(contextIndex);
            }
        }

        
        private string GetTextValue(string key, object[] values)
        {
            string text = GetTextFromContext(key);
            if (text == null)
            {
                text = GetCurrentOrDefaultText(key);
            }

            if (values != null && values.Length > 0)
            {
                // For example, "{0} lives" with values [3] gives "3 lives". For a missing key, the
                // key itself serves as the format string.
                text = string.Format(text, values);
            }

            // Turns the two-character sequence backslash-n stored in the files into a real
            // newline.
            text = text.Replace("\\n", "\n");

            return text;
        }

        private string GetTextFromContext(string key)
        {
            string text = null;

            // iterate backwards to take the latest set context first
            for(int i = _localizationContexts.Count - 1; i > -1; --i)
            {
                LocalizationContext localizationContext = _localizationContexts[i];
                text = localizationContext.GetText(currentLanguage, key);
                if (text != null)
                {
                    break;
                }
            }

            return text;
        }

        private string GetCurrentOrDefaultText(string key)
        {
            string text;
            lock (_map)
            {
                // A key found in neither map is returned as-is, so it shows on screen as its own
                // name.
                text = _map.ContainsKey(key) ? _map[key] : (_defaultMap.ContainsKey(key) ? _defaultMap[key] : key);
            }
            return text;
        }

        private Dictionary<string, string> ReadDataFromBundle(string lang)
        {
            var result = new Dictionary<string, string>();
        
            string loc_file_path = LocalizationConstant.LOCALIZATION_FILES_PATH + lang;
        
            Alsanor.Futurama.Log.Info("LOCALIZATION : TRY TO READ DATA FROM " + loc_file_path);
            
            // Resources.Load returns null for a missing asset, and the as cast gives null for an
            // asset that is not text.
            TextAsset loc_file = Resources.Load(loc_file_path) as TextAsset;
            
            if (loc_file == null)
            {
                Log.Info("LOCALIZATION : USING DEFAULT LANGUAGE " + LocalizationConstant.DEFAULT_LANG);
                loc_file_path = LocalizationConstant.LOCALIZATION_FILES_PATH + LocalizationConstant.DEFAULT_LANG;
                loc_file = Resources.Load(loc_file_path) as TextAsset;
            }
            
            if (loc_file != null)
            {
                try
                {
                    Dictionary<string, string> data = JSON.Deserialize<Dictionary<string, string>>(loc_file.text);
                    
                    if (data != null)
                    {
                        result = data;
                        // Records the requested code even when the default-language file was
                        // loaded in its place.
                        currentLanguage = lang;
        
                        Alsanor.Futurama.Log.Info("LOCALIZATION : SUCCESS");
                    }
                }
                catch (Exception error)
                {
                    Alsanor.Futurama.Log.Error("LOCALIZATION : FAILED TO READ DATA (PARSING FAILED)", error.Message);
                }
            }
            else
            {
                Alsanor.Futurama.Log.Info("LOCALIZATION : FAILED TO READ DATA (DATA NOT FOUND)");
            }
            
            // On any failure the empty dictionary is returned and currentLanguage is left
            // unchanged.
            return result;
        }
        
    }
}
