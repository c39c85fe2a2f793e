/*
 * An empty MonoBehaviour component with no fields or behavior of its own.
 */
using UnityEngine;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	public class LevelSelectorView : MonoBehaviour
	{
	}
}
