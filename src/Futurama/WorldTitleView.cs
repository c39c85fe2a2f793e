using System.Collections;
using Alsanor.Strange.Mediators;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// The world's name and subtitle over the map. Animate shows the title panel and hides it
	/// again after the show duration.
	/// </summary>
	public class WorldTitleView : MediatableView, IWorldTitleView
	{
		public GameObject titlePanel;
		public TextMeshProUGUI headLabel;
		public TextMeshProUGUI subLabel;

		public void SetText(string head, string sub)
		{
			headLabel.text = head;
			subLabel.text = sub;
		}

		/// <summary>
		/// A new call replaces the one on show and starts its own duration.
		/// </summary>
		public void Animate(float showDuration)
		{
			StopAllCoroutines();
			titlePanel.SetActive(true);
			StartCoroutine(HideAfter(showDuration));
		}

		private IEnumerator HideAfter(float showDuration)
		{
			yield return new WaitForSeconds(showDuration);
			titlePanel.SetActive(false);
		}
	}
}
