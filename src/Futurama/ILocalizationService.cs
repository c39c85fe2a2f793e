/*
 * Localized text lookup: SetLanguage takes an ISO code with loadData defaulting to true, GetText
 * takes a key plus params values, HasKey checks a key, and contexts are added and removed by id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface ILocalizationService
    {
        string currentLanguage { get; }
        Dictionary<string, string> map { get; }

        void SetLanguage(string languageIsoCode, bool loadData = true);
        string GetText(string key, params object[] values);
        bool HasKey(string key);
        void AddContext(string contextId, LocalizationContext context);
        void RemoveContext(string contextID);
    }
}
