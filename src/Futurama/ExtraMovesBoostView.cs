/*
 * Shows one boost icon with its amount. Init hides every image first, then enables slot 0, 1 or 2
 * for TileClear, Hailstorm or ItemSwap, so boostImages needs at least three entries; any other
 * type leaves all icons hidden.
 */
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class ExtraMovesBoostView : MonoBehaviour
	{
		public GameObject[] boostImages;
		public TextMeshProUGUI amountLabel;
		
		public void Init(BoostType boostType, string amount)
		{
			foreach (GameObject go in boostImages)
			{
				go.SetActive(false);
			}

			switch (boostType)
			{
				case BoostType.TileClear:
					boostImages[0].SetActive(true);
					break;

				case BoostType.Hailstorm:
					boostImages[1].SetActive(true);
					break;
				
				case BoostType.ItemSwap:
					boostImages[2].SetActive(true);
					break;
			}

			amountLabel.text = amount;
		}
	}
}
