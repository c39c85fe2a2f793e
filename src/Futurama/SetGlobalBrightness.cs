/*
 * Sets the global shader brightness float once at Start, including in edit mode.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	[ExecuteInEditMode]
	public class SetGlobalBrightness : MonoBehaviour
	{
		[Range(0.0f, 1.0f)]
		public float brightness = 1.0f;
		
		private void Start()
		{
			Shader.SetGlobalFloat("_GlobalBrightness", brightness);
		}
	}
}
