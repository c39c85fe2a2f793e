/*
 * Base for boost effects: Init looks up the UI and main cameras by tag, and ToUISpace then maps
 * world positions onto the UI camera so an effect can sit over game objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class BaseBoostEffect : EffectView
	{
		// variables

		private Camera _mainCamera;

		private Camera _uiCamera;



		// methods

		public override void Init(IDictionary<string, object> options)
		{
			base.Init(options);

			// Both tagged cameras must exist when Init runs, and Init must run before ToUISpace is
			// used.
			_uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
			_mainCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		}

		protected Vector3 ToUISpace(Vector3 position)
		{
			Vector3 temp = _mainCamera.WorldToScreenPoint(position);
			temp = _uiCamera.ScreenToWorldPoint(temp);
			temp.z = 0;

			return temp;
		}
	}
}
