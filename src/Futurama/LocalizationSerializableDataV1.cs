/*
 * Stores translations as parallel lists: languages[i] pairs with content[i], and
 * content[i].list[k] translates keys[k]. Init clears everything and adds one empty column per
 * language. GetAsLocalizationContext turns the lists into language → key → text dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Wrapping the list lets Unity serialize a list of lists.
	/// </summary>
	[Serializable]
	public class SerializableList<T> {
		public List<T> list;
	}

	[Serializable]
	public class SerializableListStrings : SerializableList<string> {}

	[Serializable]
	public class LocalizationSerializableDataV1 : ScriptableObject
	{
		public List<string> languages;
		public List<string> keys;
		public List<SerializableListStrings> content;

		public void Init(List<string> initialLanguages)
		{
			languages = new List<string>();
			keys = new List<string>();
			content = new List<SerializableListStrings>();

			foreach (string language in initialLanguages)
			{
				languages.Add(language);
				var listOfStrings = new SerializableListStrings();
				listOfStrings.list = new List<string>();
				content.Add(listOfStrings);
			}
		}

		public LocalizationContext GetAsLocalizationContext()
		{
			var context = new LocalizationContext();
			context.data = new Dictionary<string, Dictionary<string, string>>();

			for (int i = 0, count = languages.Count; i < count; i++)
			{
				string language = languages[i];

				var learCaseTranslations = new Dictionary<string, string>();
				for (int k = 0, kCount = keys.Count; k < kCount; k++)
				{
					string key = keys[k];
					// Every column needs at least keys.Count entries, or the index throws. With
					// languages ["en","de"] and keys ["a"], content[1].list[0] becomes
					// data["de"]["a"]; a repeated key keeps its later text.
					learCaseTranslations[key] = content[i].list[k];
				}

				context.data[language] = learCaseTranslations;
			}

			return context;
		}
	}
}
