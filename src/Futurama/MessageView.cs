/*
 * One inbox row whose ids, type and eventTarget are set by InboxScrollView.UpdateCell; its button
 * sends them back to that target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
	public class MessageView : MonoBehaviour
	{
		public TextMeshProUGUI description;
		public TextMeshProUGUI buttonLabel;
		public Image typeIcon;
		public Image buttonImage;
		public Image[] portraits;

		public InboxScrollViewSelectionTarget eventTarget;
		public List<string> ids { get; set; }
		public string type { get; set; }

		public void OnItemSelected()
		{
			eventTarget.OnListItemSelected (ids, type);
		}
	}
}
