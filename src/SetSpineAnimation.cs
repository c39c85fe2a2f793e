using Spine.Unity;
using UnityEngine;

[ExecuteInEditMode]
public class SetSpineAnimation : MonoBehaviour
{
    public SkeletonAnimation _skeletonAnimation;
    public string InitalStateName = string.Empty;

    /// <summary>
    /// Sets the given animations as the current animation for this skeleton.
    /// </summary>
    public void SetAnimation(string animationName)
    {
        _skeletonAnimation.AnimationName = animationName;
    }

    void OnEnable()
    {
        // Reset rebuilds the skeleton first, so every enable starts cleanly from InitalStateName.
        _skeletonAnimation.Reset();
        _skeletonAnimation.AnimationName = InitalStateName;
    }

    void OnDisable()
    {
        // Restoring the name on disable also leaves edit-mode previews in their initial state.
        _skeletonAnimation.AnimationName = InitalStateName;
    }
}
