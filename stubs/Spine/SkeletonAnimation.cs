// Stand-in for spine-unity's SkeletonRenderer, SkeletonAnimation and SkeletonDataAsset (Spine runtime for Unity): in the global namespace, as in the spine-unity version most of src was written for; the skeleton data holds the exported animations' names only.
using UnityEngine;

public class SkeletonDataAsset : ScriptableObject
{
    public float scale = 0.01f;
    public TextAsset skeletonJSON;

    private Spine.SkeletonData _skeletonData;

    // The art is missing: an asset holds the animations its export names, or none.
    internal Spine.SkeletonData skeletonData
    {
        get
        {
            if (_skeletonData == null)
            {
                _skeletonData = new Spine.SkeletonData(skeletonJSON == null ? string.Empty : skeletonJSON.text);
            }
            return _skeletonData;
        }
    }
}

[RequireComponent(typeof(MeshRenderer))]
public class SkeletonRenderer : MonoBehaviour
{
    public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);

    public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
    public Spine.Skeleton skeleton;
    public bool valid;

    public event SkeletonRendererDelegate OnReset;

    public virtual void Awake()
    {
        Reset();
    }

    // Builds a fresh skeleton from the data asset.
    public virtual void Reset()
    {
        valid = false;
        skeleton = null;
        if (skeletonDataAsset == null)
        {
            return;
        }
        skeleton = new Spine.Skeleton(skeletonDataAsset.skeletonData);
        valid = true;
        if (OnReset != null)
        {
            OnReset(this);
        }
    }
}

public class SkeletonAnimation : SkeletonRenderer
{
    public Spine.AnimationState state;
    private string _animationName;

    // Setting a name plays it once on track 0; an empty name clears the track.
    public string AnimationName
    {
        get
        {
            Spine.TrackEntry entry = state == null ? null : state.GetCurrent(0);
            return entry == null ? null : entry.ToString();
        }
        set
        {
            if (_animationName == value)
            {
                return;
            }
            _animationName = value;
            if (state == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(value))
            {
                state.ClearTrack(0);
            }
            else
            {
                state.SetAnimation(0, value, false);
            }
        }
    }

    public override void Reset()
    {
        base.Reset();
        state = null;
        if (!valid)
        {
            return;
        }
        state = new Spine.AnimationState(new Spine.AnimationStateData(skeleton.data));
        if (!string.IsNullOrEmpty(_animationName))
        {
            state.SetAnimation(0, _animationName, false);
        }
    }
}
