/*
 * Drives the world map's level nodes. It feeds per-level data to nodes, marks one node active,
 * hides nodes outside a window around it and attaches friend pictures to nearby nodes. Pointer
 * clicks are hit-tested against each node's projected corner markers, using the same vertical bend
 * offset that WorldMapBending's _BendAmount describes. Drag begin and end set a flag that blocks
 * clicks while dragging. A successful click turns acceptInput off until the caller sets it again.
 * Awake looks up the image and audio services on the object tagged "Services".
 */
using FuturamaCommon.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Alsanor.Futurama
{
public class LevelNodesContainer : MonoBehaviour, IEndDragHandler, IPointerClickHandler, IBeginDragHandler
{
    /// <summary>
    /// Pixel margin added on every side of a node's projected rectangle.
    /// </summary>
    const int LEVEL_NODE_TOUCH_TOLORANCE = 25;
    /// <summary>
    /// This serves as the largest camera distance at which a node can be clicked, and also as the
    /// depth divisor for the bend offset.
    /// </summary>
    const float DISTANCE_TO_BE_CLICKABLE = 100f;
    /// <summary>
    /// A friend is shown when their next level is between 0 and this many global levels past the
    /// active level.
    /// </summary>
    const int SHOW_FRIENDS_AHEAD = 1;

    public List<WorldMapNode> nodes;
    public SpriteLibrary fakeFriendsImageLibrary;
    WorldMapBending _worldMapBending;
    bool _dragging = false;
    ImageCachingService _imageCachingService;
    AudioService _audioService;
    /// <summary>
    /// -1 turns culling off. Any other value is the number of nodes after the active one that stay
    /// visible.
    /// </summary>
    public int cullNodesAhead = 4;
    /// <summary>
    /// -1 means no node is active yet, so the first SetCurrentActiveNode call always takes effect.
    /// </summary>
    private int _currentActiveNode = -1;
    
    /// <summary>
    /// Starts with an empty handler so raising the event with no subscribers does nothing.
    /// </summary>
    public event Action<int> onLevelClicked = _ => {};                    

    public List<FriendProgressData> friendData { get; set; }
    public int currentWorldIndex { get; set; }
    
    

    public bool acceptInput { get; set; }
    
    public int highestLevelIndex { get; set; }

    void Awake()
    {
        GameObject servicesGameObject = GameObject.FindGameObjectWithTag("Services");
        if (servicesGameObject)
        {
            _imageCachingService = servicesGameObject.GetComponent<ImageCachingService>();
            _audioService = servicesGameObject.GetComponent<AudioService>();
        }
        _worldMapBending = GetComponent<WorldMapBending>();
    }

    /// <summary>
    /// VOs beyond the node count are ignored, and nodes beyond the VO count keep their previous
    /// state.
    /// </summary>
    public void SetLevelData(LevelNodeVO[] nodeVOs)
    {
        for (var index = 0; index < nodeVOs.Length; index++)
        {
            if (index < nodes.Count)
            {
                nodes[index].UpdateNode(index, nodeVOs[index]);
            }
        }
    }
    
    /// <summary>
    /// levelIndex must be a valid index into nodes. Repeating the current index does nothing, so
    /// friends are not added again for the same node.
    /// </summary>
    public void SetCurrentActiveNode(int levelIndex)
    {
        if (_currentActiveNode != levelIndex)
        {
            // we are shifting their visibility based on the surounding nodes of the active node
            {
                int idx = 0;
                WorldMapNode current = nodes[levelIndex];
                WorldMapNode node = null;
                for (int i = 0; i < nodes.Count; i++)
                {
                    node = nodes[i];
                    // If we are not culling nodes we just show them all
                    if (cullNodesAhead != -1)
                    {
                        // Example: levelIndex 3 with cullNodesAhead 4 leaves nodes 2 through 7
                        // visible.
                        node.SetVisible((idx <= levelIndex + cullNodesAhead && idx >= levelIndex - 1));
                    }
                    // Exactly the node at levelIndex becomes active, and every other node is
                    // deactivated.
                    node.Active(idx == levelIndex);
                    idx++;
                }

                {
                    if (friendData != null)
                    {
                        int activeGlobalLevel = LevelDataProvider.CalculateGlobalLevelIndex(currentWorldIndex, levelIndex);
                        for (int i = 0; i < friendData.Count; i++)
                        {
                            FriendProgressData data = friendData[i];
                            if (!data.isLocalPlayer)
                            {
                                // The +1 points one level past the friend's highest level.
                                // Example: with SHOW_FRIENDS_AHEAD 1, the friend appears only if
                                // that level is the active level or the one after it.
                                int highestFriendGlobalLevel = LevelDataProvider.CalculateGlobalLevelIndex(data.highestWorldIndex, data.highestLevelIndex) + 1;
                                int localLevelIndex = LevelDataProvider.CalculateLocalLevelIndex(highestFriendGlobalLevel);

                                if ( highestFriendGlobalLevel >= activeGlobalLevel && highestFriendGlobalLevel <= activeGlobalLevel + SHOW_FRIENDS_AHEAD)
                                {
                                    // Friends whose level lies past the last node of this map are
                                    // skipped.
                                    if (localLevelIndex < nodes.Count)
                                    {
                                        WorldMapNode friendNode = nodes[localLevelIndex];
                                        friendNode.AddFriend(data, GetPicture(data.pictureSpriteId));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            _currentActiveNode = levelIndex;
        }      
    }

    public void ShowStarsAnimation()
    {
        if (highestLevelIndex > 0 && highestLevelIndex < nodes.Count)
        {
            WorldMapNode current = nodes[highestLevelIndex - 1];
            current.ShowStarsAnimation();
        }
    }

    /// <summary>
    /// Uses the cached image if there is one. Otherwise it tries the fake-friends library by name,
    /// and falls back to the service's fallback picture if both miss.
    /// </summary>
    private Sprite GetPicture(string id)
    {
        Sprite replaceImage = _imageCachingService.GetFallbackPicture();
        if (_imageCachingService.HasImage(id))
        {
            replaceImage = _imageCachingService.GetImage(id);
        }
        else
        {
            if (fakeFriendsImageLibrary != null)
            {
                var sprite = fakeFriendsImageLibrary.GetSpriteByName(id);
                replaceImage = sprite ?? replaceImage;
            }
        }
        return replaceImage;
    }

    /// <summary>
    /// index must be valid, and the audio service must have been found in Awake.
    /// </summary>
    public void UnlockNodeAnimation(int index)
    {
        nodes[index].AnimateUnlock();
        _audioService.Play(AudioId.UnlockNode);
    }

    public void HideNode(int i)
    {
        nodes[i].SetVisible(false);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _dragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        _dragging = false;
    }

    /// <summary>
    /// Only the active node reacts to a click. The first node hit stops the search.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (_dragging || !acceptInput) return;
        foreach (WorldMapNode node in nodes)
        {
            bool isClickable = IsTouching(eventData.position, node);
            bool isActive = _currentActiveNode == node.id;
            if (isClickable)
            {
                if (isActive && onLevelClicked != null)
                {
                    node.OnSelect();
                    onLevelClicked(node.id);
                    // Blocks further clicks so the same level cannot be selected twice.
                    acceptInput = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Nodes more than 100 units from the main camera never count as touched. Otherwise the screen
    /// position must lie inside the rectangle spanned by the projected topLeft and bottomRight
    /// markers, widened by the tolerance.
    /// </summary>
    bool IsTouching(Vector3 pos, WorldMapNode obj)
    {
        Matrix4x4 V = Camera.main.worldToCameraMatrix;
        Matrix4x4 P = Camera.main.projectionMatrix;

        float distance = Vector3.Distance(obj.transform.position, Camera.main.transform.position);
        bool touching = false;

        if (distance <= DISTANCE_TO_BE_CLICKABLE)
        {
            Vector3 topLeft = ProjectIntoScreenSpace(V, P, obj.topLeft.transform.position);
            Vector3 bottomRight = ProjectIntoScreenSpace(V, P, obj.bottomRight.transform.position);

            touching = pos.x > topLeft.x - LEVEL_NODE_TOUCH_TOLORANCE
                && pos.x < bottomRight.x + LEVEL_NODE_TOUCH_TOLORANCE
                && pos.y > bottomRight.y - LEVEL_NODE_TOUCH_TOLORANCE
                && pos.y < topLeft.y + LEVEL_NODE_TOUCH_TOLORANCE;
        }

        return touching;
    }

    /// <summary>
    /// Moves the point into camera space and raises it by _BendAmount times (z / 100) squared. It
    /// then projects the point and maps the -1..1 range to pixels. Example: z = -50 gives a factor
    /// of -0.5, which squares to 0.25, so a quarter of the bend amount is added.
    /// </summary>
    Vector3 ProjectIntoScreenSpace(Matrix4x4 V, Matrix4x4 P, Vector3 pos)
    {
        pos = V.MultiplyPoint(pos);
        float factor = pos.z / DISTANCE_TO_BE_CLICKABLE;
        pos += new Vector3(0, _worldMapBending._BendAmount, 0) * factor * factor;
        pos = P.MultiplyPoint(pos);
        return new Vector3(Screen.width / 2 * (pos.x + 1f), Screen.height / 2 * (pos.y + 1f), pos.z);
    }
}
}
