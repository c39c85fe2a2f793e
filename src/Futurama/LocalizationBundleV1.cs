/*
 * Adds the serialized table to the LocalizationService under contextId for as long as this object
 * lives. _contextAdded makes sure removal happens only after a successful add.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class LocalizationBundleV1 : MonoBehaviour
	{
		public LocalizationSerializableDataV1 localizationData;
		public string contextId;
		private LocalizationService _localizationService;
		private bool _contextAdded;

		private void Awake()
		{
			// Nothing is registered when the data or the id is null; an empty id is still
			// accepted.
			if (localizationData == null || contextId == null) return;

			GameObject go = GameObject.FindGameObjectWithTag("Services");
			if (go)
			{
				_localizationService = go.GetComponent<LocalizationService>();
				if (_localizationService != null)
				{
					_localizationService.AddContext(contextId, localizationData.GetAsLocalizationContext());
					_contextAdded = true;
				}
			}
		}

		private void OnDestroy()
		{
			if (_contextAdded)
			{
				_localizationService.RemoveContext(contextId);
				_contextAdded = false;
			}
		}
	}
}
