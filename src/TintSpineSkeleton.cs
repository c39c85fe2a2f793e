/*
 * Applies the color field as the RGBA tint of a Spine skeleton every frame, in edit mode too.
 * Awake applies it once early, and the null checks skip frames before the skeleton exists.
 */
using Spine.Unity;
using UnityEngine;

[ExecuteInEditMode]
public class TintSpineSkeleton : MonoBehaviour
{
    public SkeletonAnimation _skeletonAnimation;
    public Color color;

    void Awake()
    {
        Update();
    }

    void Update()
    {
        if (_skeletonAnimation != null && _skeletonAnimation.skeleton != null)
        {
            _skeletonAnimation.skeleton.R = color.r;
            _skeletonAnimation.skeleton.G = color.g;
            _skeletonAnimation.skeleton.B = color.b;
            _skeletonAnimation.skeleton.A = color.a;
        }
    }
}
