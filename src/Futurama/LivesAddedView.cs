/*
 * Unity view for the lives-added screen. Its setters write into the labels, the continue button
 * raises onContinue, and iconIndex chooses which icon is visible.
 */
using System;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class LivesAddedView : WireableView, ILivesAddedView
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI textLabel;
		public TextMeshProUGUI buttonLabel;
		public GameObject[] icons;
		
		public event Action onContinue = delegate { };
		
		public string titleText { set { titleLabel.text = value; } }
		public string purchaseSuccessfulText { set { textLabel.text = value; } }
		public string buttonContinueText { set { buttonLabel.text = value; } }
		public int iconIndex { set
			{
				// Exactly the icon at the given index is shown. With three icons, 1 shows only the
				// second, while an index outside the array hides them all.
				for (int i = 0; i < icons.Length; i++)
				{
					icons[i].SetActive(i == value);
				}
			}
		}

		public void OnContinue()
		{
			onContinue();
		}
	}
}
