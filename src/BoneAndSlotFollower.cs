/*
 * Keeps a UI RectTransform attached to a Spine skeleton bone on every LateUpdate. Reset caches the
 * skeleton's transform and subscribes to the renderer's OnReset, so a rebuilt skeleton triggers a
 * fresh Reset. It also picks the first child as the object to toggle. DoUpdate finds the bone, and
 * a slot with the same name, only when it first needs them. It copies the bone's world position
 * and rotation, turns the bone's scale into sign flips plus sizeDelta, and shows or hides the
 * image and child depending on whether both scale axes are nonzero. A change from hidden to
 * visible plays the configured audio cue once.
 */
using UnityEngine;

[AddComponentMenu("Spine/BoneAndSlotFollower")]
[ExecuteInEditMode]
public class BoneAndSlotFollower : MonoBehaviour {
    [SerializeField]
    public SkeletonRenderer skeletonRenderer;
    public bool followZPosition   = true;
    public bool followBoneRotation= true;
    public bool followScaling     = true;
    public bool followSlot        = true;

    public Alsanor.Futurama.AudioId audioId = Alsanor.Futurama.AudioId.None;

    [System.NonSerialized]
    public bool valid;
    public Spine.Bone bone;
    public Spine.Slot slot;
    public string boneName;
    protected RectTransform cachedTransform;
    protected Transform skeletonTransform;
    protected GameObject targetObject;
    public bool resetOnAwake = true;

    Alsanor.Futurama.AudioService _audioService;
    UnityEngine.UI.Image _image;
     bool prevVisiblity;

    public SkeletonRenderer SkeletonRenderer {
        get {
            return skeletonRenderer;
        }

        set {
            skeletonRenderer = value;
            Reset();
        }
    }

    public void HandleResetRenderer (SkeletonRenderer skeletonRenderer) {
        Reset();
    }

    public void Reset () {
        bone = null;
        slot = null;
        cachedTransform = GetComponent<RectTransform>();
        // The component stays invalid until a renderer is assigned and reports itself valid;
        // DoUpdate calls Reset on every frame until this holds.
        valid = skeletonRenderer != null && skeletonRenderer.valid;
        if (!valid)
            return;
        skeletonTransform = skeletonRenderer.transform;
        // Removing before adding leaves exactly one subscription, however often Reset runs.
        skeletonRenderer.OnReset -= HandleResetRenderer;
        skeletonRenderer.OnReset += HandleResetRenderer;


        if (followSlot)
        {
            // Only the first child is toggled; with no children, only the Image is shown or
            // hidden.
            targetObject = (transform.childCount > 0) ? transform.GetChild(0).gameObject : null;
        }

        if (Application.isEditor)
            DoUpdate();

        // Cleared so that the next visible frame counts as a new appearance and plays the cue.
        prevVisiblity = false;
    }

    void OnDestroy () {
        if (skeletonRenderer != null)
            skeletonRenderer.OnReset -= HandleResetRenderer;
    }

    public void Awake () {
        if (resetOnAwake)
            Reset();

        _image = GetComponent<UnityEngine.UI.Image>();

        _audioService = FindObjectOfType<Alsanor.Futurama.AudioService>();
    }

    void LateUpdate () {
        DoUpdate();
    }

    public void DoUpdate()
    {
        if (!valid) {
            Reset();
            return;
        }

        if (bone == null) {
            if (boneName == null || boneName.Length == 0) return;

            bone = skeletonRenderer.skeleton.FindBone(boneName);

            if (bone == null) {
                Debug.LogError("Bone not found: " + boneName, this);
                return;
            }
        }

        if (followSlot && slot == null) {
            // The slot is looked up by the bone's name, so it is found only when the slot and the
            // bone share a name.
            slot = skeletonRenderer.skeleton.FindSlot(boneName);
        }

        var skele = skeletonRenderer.skeleton;
        // Flipping exactly one axis mirrors the skeleton, so the bone angle is negated; flipping
        // both keeps the sign. For example, flipX alone with worldRotation 30 gives -30.
        var flipRotation = skele.flipX ^ skele.flipY;

        float yMultiplier = flipRotation ? -1f : 1f;

        // As a direct child of the skeleton, the bone's world coordinates are already in the
        // parent's local space; otherwise they are converted to world space through the skeleton
        // transform, with z set to -100 in skeleton space.
        if (cachedTransform.parent == skeletonTransform) {
            cachedTransform.localPosition = new Vector3(bone.worldX, bone.worldY, followZPosition ? 0f : cachedTransform.localPosition.z );
            if (followBoneRotation) {
                Vector3 euler = cachedTransform.localRotation.eulerAngles;
                cachedTransform.localRotation = Quaternion.Euler(euler.x, euler.y, bone.worldRotation * yMultiplier);
            }
        } else {
            cachedTransform.position = skeletonTransform.TransformPoint(new Vector3(bone.worldX, bone.worldY, -100f));
            if (followBoneRotation) {
                Vector3 euler = skeletonTransform.rotation.eulerAngles;
                cachedTransform.rotation = Quaternion.Euler(euler.x, euler.y, (skeletonTransform.rotation.eulerAngles.z + (bone.worldRotation * yMultiplier)));
            }
        }

        if (followScaling) {
            // The sign of the scale becomes a ±1 flip and the magnitude goes into sizeDelta. For
            // example, scaleX -0.5 gives localScale.x -1 and width 0.5; a zero scale counts as -1.
            cachedTransform.localScale = new Vector3((bone.scaleX > 0) ? 1 : -1, (bone.scaleY > 0) ? 1 : -1, 1);
            cachedTransform.sizeDelta = new Vector3(System.Math.Abs(bone.scaleX), System.Math.Abs(bone.scaleY), 1);

            var visibility = bone.scaleY != 0 && bone.scaleX != 0;

            // Plays the cue only on the frame where visibility goes from false to true, and only
            // if an audio service was found in Awake.
            if( visibility && ! prevVisiblity && _audioService != null)
            {
                _audioService.Play(audioId, Alsanor.Futurama.CharacterId.Default, -1, 0, 0);
            }

            prevVisiblity = visibility;

            if (targetObject != null)
            {
                targetObject.SetActive(visibility);
            }

            if (_image != null)
            {
                _image.enabled = visibility;
            }
        }

        // Runs after the scaling branch and overrides its SetActive. The child is shown only when
        // the slot has an attachment and, if scaling is followed, both scale axes are nonzero.
        if (followSlot && slot != null && targetObject != null)
        {
            targetObject.SetActive(slot.attachment != null && (!followScaling || (bone.scaleX != 0 && bone.scaleY != 0)));
        }
    }
}
