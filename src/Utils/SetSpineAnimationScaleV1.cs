/*
 * On Awake, overwrites the scale on the SkeletonAnimation's data asset with this component's
 * value, which defaults to 0.01.
 */
using UnityEngine;


namespace Alsanor.Utils
{

	[RequireComponent( typeof(SkeletonAnimation) )]
	public class SetSpineAnimationScaleV1 : MonoBehaviour {

		public float scale = 0.01f;

		void Awake () {

			var animation = GetComponent<SkeletonAnimation>();
			if( animation != null )
			{
				animation.skeletonDataAsset.scale = scale;
			}
		}

	}
}
