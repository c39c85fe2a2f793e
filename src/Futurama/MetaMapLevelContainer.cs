/*
 * Builds the level nodes of one world on the meta map from a MetaMapMediator.WorldInfo, then adds
 * friend portraits and a collectibles marker to them. InitLevelNodes must run first: it finds or
 * creates a node cache under the great-grandparent transform and picks a layout. Worlds of up to
 * 30 levels use group01 plus the boss node; longer worlds also use group02 and a half-way boss
 * node. AddLevelNodes lays the regular nodes out in rows of three, snaking by mirroring alternate
 * rows, and records each node in _levelNodes by local level index. Hide returns pooled nodes to
 * the cache and clears that map so the container can be filled again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Alsanor.Futurama
{
    public class MetaMapLevelContainer : MonoBehaviour
    {
        private const int ITEMS_PER_ROW = 3;
        /// <summary>
        /// Portraits beyond this count on one node are dropped with a debug log in AddFriends.
        /// </summary>
        private const int MAX_FRIENDS_PER_NODE = 3;
        private const int BIG_WORLD_PART01 = 20;
        /// <summary>
        /// Worlds with more levels than this are split over two groups around bossNodeHalf; up to
        /// this many levels fit the single-group layout.
        /// </summary>
        private const int BIG_WORLD_PART02 = 30;
        private const string LEVEL_NODE_CACHE = "LevelNodeCache";

        public MetaMapLevelNode bossNodelNode;

        public GameObject levelNodePrefab;
        public GameObject friendPrefab;
        public SpriteLibrary fakeFriendsImageLibrary;

        public Transform group01;
        public Transform group02;
        public MetaMapLevelNode bossNodeHalf;

        public GameObject bossNodeHalfConnection;
        public Image bossNodeConnection;
        public Image bossNodeConnectionInversed;

        public Image worldConnection;
        public Sprite connectionUnlockedSprite;
        public Sprite connectionLockedSprite;

        /// <summary>
        /// Maps local level index to the node showing it, boss nodes included; GetCurrentLevelNode
        /// and OnDestroy walk keys 0 to Count-1, so the keys are expected to be contiguous.
        /// </summary>
        private Dictionary<int, MetaMapLevelNode> _levelNodes = new Dictionary<int, MetaMapLevelNode>();
        private ImageCachingService _imageCachingService;
        private int _worldIndex;
        /// <summary>
        /// Parent of inactive pooled nodes, shared by every container with the same
        /// great-grandparent; set only by GetLevelCache.
        /// </summary>
        private GameObject _levelNodeCache;

        void Awake()
        {
            _imageCachingService = GameObject.FindGameObjectWithTag("Services").GetComponent<ImageCachingService>();
        }

        private void GetLevelCache()
        {
            // Looks the cache up by name three levels up so sibling containers reuse one pool;
            // when it is missing, a new empty object is created there at the local origin.
            Transform levelNodeCacheT = transform.parent.parent.parent.FindChild(LEVEL_NODE_CACHE);

            if (!levelNodeCacheT)
            {
                _levelNodeCache = new GameObject();
                _levelNodeCache.name  = LEVEL_NODE_CACHE;
                _levelNodeCache.transform.SetParent(transform.parent.parent.parent);
                _levelNodeCache.transform.localPosition = Vector3.zero;
            }
            else
            {
                _levelNodeCache = levelNodeCacheT.gameObject;
            }
        }

        public void InitLevelNodes(MetaMapMediator.WorldInfo worldInfo)
        {
            // The cache must exist before AddLevelNodes pulls nodes from it and before Hide
            // returns nodes to it.
            GetLevelCache();

            _worldIndex = worldInfo.worldIndex;

            // Example: 30 levels take the short layout, 31 levels the long one.
            if (worldInfo.levelCount <= BIG_WORLD_PART02)
            {
                ShortLevelCount(worldInfo);
            } 
            else 
            {
                LongLevelCount(worldInfo);
            } 
        }

        public void InitWorldConnection(MetaMapMediator.WorldInfo worldInfo)
        {
            worldConnection.sprite = worldInfo.nextWorldIsUnlocked ? connectionUnlockedSprite : connectionLockedSprite;
        }

        private void ShortLevelCount(MetaMapMediator.WorldInfo worldInfo)
        {
            int levelCount = worldInfo.levelCount;

            // Single-group layout: the half boss and its links are hidden, and the boss is linked
            // by its normal connection image.
            bossNodeHalf.gameObject.SetActive(false);
            bossNodeHalfConnection.SetActive(false);
            bossNodeConnectionInversed.enabled = false;
            bossNodeConnection.enabled = true;

            // The boss gets the last local index and the label firstLevelNumber + levelCount - 1.
            // Grid position -1 keeps SetNodeConnection from drawing a link for it. The star lookup
            // falls back to 0 when the list is shorter.
            bossNodelNode.Init(
                _worldIndex, 
                levelCount - 1, 
                worldInfo.firstLevelNumber + levelCount - 1, 
                worldInfo.levels[levelCount - 1], 
                (levelCount - 1 >= worldInfo.stars.Count) ? 0 : worldInfo.stars[levelCount - 1], 
                -1);

            _levelNodes[levelCount - 1] = bossNodelNode;

            // The boss is excluded, so group01 gets local indices 0 to levelCount-2.
            levelCount--;

            AddLevelNodes(levelCount, worldInfo.firstLevelNumber, group01, worldInfo);
        }

        /// <summary>
        /// Places indices 0–28 in group02, 29 on the half boss, 30 to levelCount-2 in group01 and
        /// levelCount-1 on the boss.
        /// </summary>
        private void LongLevelCount(MetaMapMediator.WorldInfo worldInfo)
        {
            int levelCount = worldInfo.levelCount;

            bossNodelNode.Init(
                _worldIndex, 
                levelCount - 1, 
                worldInfo.firstLevelNumber + levelCount - 1,
                worldInfo.levels[levelCount - 1], 
                worldInfo.stars[levelCount - 1], 
                -1);
            
            // The half boss takes local index 29, the last of the first 30 levels.
            bossNodeHalf.Init(
                _worldIndex, 
                BIG_WORLD_PART02 - 1, 
                worldInfo.firstLevelNumber + BIG_WORLD_PART02 - 1,
                worldInfo.levels[BIG_WORLD_PART02 - 1], 
                worldInfo.stars[BIG_WORLD_PART02 - 1], 
                -1);
            
            bossNodeHalf.gameObject.SetActive(true);
            bossNodeHalfConnection.SetActive(true);
            bossNodeConnectionInversed.enabled = true;
            bossNodeConnection.enabled = false;
            
            _levelNodes[levelCount - 1] = bossNodelNode;
            _levelNodes[BIG_WORLD_PART02 - 1] = bossNodeHalf;

            // For 40 levels this places 9 nodes, indices 30 to 38, with labels starting 30 past
            // the world's first number; inversed flips which rows are mirrored.
            AddLevelNodes(levelCount - BIG_WORLD_PART02 - 1, 
                          worldInfo.firstLevelNumber + BIG_WORLD_PART02, 
                          group01, 
                          worldInfo, 
                          true, 
                          BIG_WORLD_PART02);

            AddLevelNodes(BIG_WORLD_PART02 - 1, 
                          worldInfo.firstLevelNumber, 
                          group02, 
                          worldInfo);
        }

        private void AddLevelNodes(int levelCount, int firstLevelNumber, Transform parentTransform, 
                                   MetaMapMediator.WorldInfo worldInfo, bool inversed = false, int worldLevelIndexOffset = 0)
        {
            for (int i = 0; i < levelCount; i++)
            {
                // Unmirrored, position i shows the level counted back from the top of the range:
                // with levelCount 29 and no offset, i = 0 gives 28.
                int levelIndex = worldLevelIndexOffset + levelCount - i - 1;
                GameObject newItem = GetLevelNode();

                newItem.SetActive(true);
                // GetLevelNode returns the cache's first child without detaching it, so this
                // re-parenting is what keeps the next call from handing out the same object.
                newItem.transform.SetParent(parentTransform);
                newItem.transform.localScale = Vector3.one;
                newItem.transform.localPosition = Vector3.zero;
               
                MetaMapLevelNode currentLevelNode = newItem.GetComponent<MetaMapLevelNode>();

                // The row i / 3 decides the mirroring: 3 % 2 = 1 on even rows and 3 % 3 = 0 on odd
                // rows. Without inversed, rows 0, 2, 4 are flipped and rows 1, 3 keep descending
                // order.
                int value = ITEMS_PER_ROW % (int)((Mathf.Floor(i / ITEMS_PER_ROW) % 2) + 2);
                
                if (inversed)
                {
                    value = value == 0 ? 1 : 0;
                }

                // On a flipped row this is -2, 0 or +2 for columns 0, 1 and 2, so the first and
                // last columns trade places. A partly filled row is mirrored over its own items.
                int rowItems = Mathf.Min(ITEMS_PER_ROW, levelCount - (i - i % ITEMS_PER_ROW));
                // With levelCount 29 and no offset, row 0 becomes 26, 27, 28 and row 1 stays 25,
                // 24, 23, giving a snake path. For levelCount 8, the last row holds i = 6 and 7,
                // rowItems is 2, and calc is -1 and +1, so they show 0 and 1.
                int calc = value * (2 * (i % ITEMS_PER_ROW) - rowItems + 1);

                levelIndex = levelIndex + calc;

                // An index below zero is clamped to the first level.
                if (levelIndex < 0)
                {
                    levelIndex = 0;
                }

                // In both layouts this equals firstLevelNumber plus the unclamped local index,
                // because the caller folds the offset into firstLevelNumber; it becomes the label
                // text.
                int firstNodeGlobalIndex = firstLevelNumber - 1 + levelCount - i + calc;
                // Indices past the end of the stars list read as 0 stars.
                int stars = (levelIndex >= worldInfo.stars.Count) ? 0 : worldInfo.stars[levelIndex];

                // Set before Init, because Init reads inversed to choose which connection image to
                // show.
                currentLevelNode.inversed = inversed;
                // i is passed as the grid position so the node can pick its connection from its
                // row and column.
                currentLevelNode.Init(_worldIndex, levelIndex, firstNodeGlobalIndex, worldInfo.levels[levelIndex], stars, i);
                // A later write with the same index replaces the earlier entry.
                _levelNodes[levelIndex] = currentLevelNode;
            }
        }

        public MetaMapLevelNode GetCurrentLevelNode()
        {
            // Returns the highest-index node whose status was Done or Current, or null if there is
            // none; keys are read as 0 to Count-1.
            for (int i = _levelNodes.Count - 1; i >= 0; --i)
            {
                if(_levelNodes[i].done)
                {
                    return _levelNodes[i];
                }
            }
            return null;
        }

        public void SetCollectiblesLevelIndex(int localLevelIndex)
        {
            // Indices beyond the stored nodes fall back to the boss node.
            var node = localLevelIndex >= _levelNodes.Count ? bossNodelNode : _levelNodes[localLevelIndex];
            node.SetCollectiblesActive(true);
        }

        public void AddFriends(List<FriendProgressData> friends)
        {
            MetaMapFriendView friendView;

            GameObject friendItem = null;

            for (int i = 0, count = friends.Count; i < count; i++)
            {
                FriendProgressData friend = friends[i];

                // Friends with a negative world or level index have no progress and get no
                // portrait.
                if (friend.highestWorldIndex >= 0 && friend.highestLevelIndex >= 0)
                {
                    // The marker goes on the level after the highest one reached. The global index
                    // is advanced by one and split back into world and local index, so it can land
                    // in the next world and be skipped here.
                    int levelIndex = LevelDataProvider.CalculateGlobalLevelIndex(friend.highestWorldIndex, friend.highestLevelIndex) + 1;
                    int worldIndex = LevelDataProvider.CalculateWorldIndex(levelIndex);
                    int localLevelIndex = LevelDataProvider.CalculateLocalLevelIndex(levelIndex);

                    if (worldIndex == _worldIndex)
                    {
                        var node = localLevelIndex >= _levelNodes.Count ? bossNodelNode : _levelNodes[localLevelIndex];

                        // Friends past the third on a node are skipped, not stacked.
                        if (node.friendsCount >= MAX_FRIENDS_PER_NODE)
                        {
                            Log.Debug(string.Format("META MAP : DISCARDING FRIEND {0}, WORLD = {1}, LEVEL = {2}", 
                                                    friend.id, 
                                                    friend.highestWorldIndex, 
                                                    localLevelIndex));
                            continue;
                        }

                        // Each portrait is a new instance parented under the node;
                        // MetaMapLevelNode.Reset destroys them.
                        friendItem = Instantiate(friendPrefab);
                        friendView = friendItem.GetComponent<MetaMapFriendView>();
                        
                        friendView.SetPicture(GetPicture(friend.pictureSpriteId));
                        
                        node.AddFriend(friendItem);
                    }
                }
            }
        }
        
        private Sprite GetPicture(string id)
        {
            // Starts from the fallback picture. A cached image replaces it; otherwise a same-named
            // sprite from fakeFriendsImageLibrary does, when that library is set and returns one.
            Sprite picture = _imageCachingService.GetFallbackPicture();

            if (_imageCachingService.HasImage(id))
            {
                picture = _imageCachingService.GetImage(id);
            }
            else if(fakeFriendsImageLibrary != null)
            {
                Sprite fakeFriendPicture = fakeFriendsImageLibrary.GetSpriteByName(id);

                picture = fakeFriendPicture ?? picture;
            }

            return picture;
        }

        private GameObject GetLevelNode()
        {
            // Reuses pooled nodes before creating new ones.
            if (_levelNodeCache.transform.childCount <= 0)
            {
                return Instantiate(levelNodePrefab);
            }

            return _levelNodeCache.transform.GetChild(0).gameObject;
        }

        public void Hide()
        {
            int totalItems = group01.childCount;
            Transform child;
          
            // Iterates from the last child because SetParent removes each child from the group and
            // shifts the remaining indices.
            for (int i = totalItems - 1; i >= 0; i--)
            {
                child = group01.GetChild(i);
                // Reset clears connections and friend portraits so the pooled node is blank when
                // InitLevelNodes reuses it.
                child.gameObject.GetComponent<MetaMapLevelNode>().Reset();
                child.SetParent(_levelNodeCache.transform);
                child.gameObject.SetActive(false);
            }

            totalItems = group02.childCount;

            for (int i = totalItems - 1; i >= 0; i--)
            {
                child = group02.GetChild(i);
                child.gameObject.GetComponent<MetaMapLevelNode>().Reset();
                child.SetParent(_levelNodeCache.transform);
                child.gameObject.SetActive(false);
            }

            // The boss nodes are scene objects, not pooled, so they are only reset and hidden.
            bossNodelNode.GetComponent<MetaMapLevelNode>().Reset();
            bossNodeHalf.GetComponent<MetaMapLevelNode>().Reset();

            bossNodeConnectionInversed.enabled = false;
            bossNodelNode.gameObject.SetActive(false);
            bossNodeHalf.gameObject.SetActive(false);
            bossNodeConnection.enabled = false;
            bossNodeConnectionInversed.enabled = false;
            bossNodeHalfConnection.gameObject.SetActive(false);

            // Clearing the map lets the next InitLevelNodes rebuild the indices from scratch;
            // GetCurrentLevelNode returns null until then.
            _levelNodes.Clear();
        }

        private void OnDestroy()
        {
            // Walks keys 0 to Count-1, nulling each present entry before the map is cleared.
            for (int i = 0, len = _levelNodes.Count; i < len; i++)
            {
                if (_levelNodes.ContainsKey(i))
                {
                    _levelNodes[i] = null;
                }
            }

            _levelNodes.Clear();
            levelNodePrefab = null;
            friendPrefab = null;
        }
    }
}
