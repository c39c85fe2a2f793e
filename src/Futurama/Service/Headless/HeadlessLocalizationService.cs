/*
 * Localization service with English as the only language. Contexts and language changes are
 * ignored. GetText returns an empty string for any key and ignores the values, while HasKey
 * reports true for any key.
 */
using System.Collections.Generic;
using Alsanor.Futurama;
using Alsanor.Futurama.Service;

namespace Alsanor.Futurama.Service.Headless
{
    public class HeadlessLocalizationService : ILocalizationService
    {
        public HeadlessLocalizationService() {}

        public void AddContext(string contextId, LocalizationContext context) {}
        
        public void RemoveContext(string contextID) {}
        
        public string currentLanguage { get { return "en"; } }
        
        public void SetLanguage(string languageIsoCode, bool loadData) {}

        public string GetText(string key, params object[] values)
        {
            return string.Empty;
        }

        /// <summary>
        /// Claims every key exists, so callers that check HasKey before GetText still get an empty
        /// string.
        /// </summary>
        public bool HasKey(string key)
        {
            return true;
        }

        /// <summary>
        /// No key-to-text map exists; reads return null.
        /// </summary>
        public Dictionary<string, string> map { get {return null;} } 
    }
}
