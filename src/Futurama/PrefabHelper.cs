/*
 * Inspector data that holds an asset path, which UIRootViewBase turns into a view id.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	[ExecuteInEditMode]
	public class PrefabHelper : MonoBehaviour {
		
		public string prefabPath;
		public bool setManually;

	}
}
