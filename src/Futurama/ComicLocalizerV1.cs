using UnityEngine;
using TMPro;

namespace Alsanor.Futurama
{
	public class ComicLocalizerV1 : MonoBehaviour
	{
		public TextMeshProUGUI text;
		public string localizationKey;

		/// <summary>
		/// This runs in Start, after LocalizationBundleV1 adds its contexts in Awake. Text is set
		/// only when a Services object exists.
		/// </summary>
		private void Start()
		{
			GameObject go = GameObject.FindGameObjectWithTag("Services");
			if (go)
			{
				ILocalizationService localizationService = go.GetComponent<LocalizationService>();
				text.text = localizationService.GetText(localizationKey);
			}
		}
	}
}
