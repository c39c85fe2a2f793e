/*
 * A per-language table of extra strings, looked up first by language code and then by text key.
 * GetText returns null when either level is missing.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
	public class LocalizationContext
	{
		public Dictionary<string, Dictionary<string, string>> data
		{
		    get;
		    set;
		}

		public string GetText(string lang, string key)
		{	
		    string result = null;
		    
		    if(HasKey(lang, key))
		    {
		        result = data[lang][key];
		    }
		    
			return result;
		}

        public bool HasKey(string lang, string key)
        {
            return data.ContainsKey(lang) && data[lang].ContainsKey(key);
        }
	}

}
