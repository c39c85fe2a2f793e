/*
 * Displays one level on the meta map: its number, lock or release-date panel, star count, link
 * image towards the neighbouring node, friend portraits and collectibles icon.
 * MetaMapLevelContainer sets inversed and then calls Init. Init must precede AddFriend and
 * SetCollectiblesActive because it looks up the FriendsContainer child they use. Reset clears what
 * Init and AddFriend added so a pooled node can be initialized again, and Click hands the stored
 * world and level index to the MetaMapView above it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class MetaMapLevelNode : MonoBehaviour
    {
        /// <summary>
        /// Each added portrait is shifted this far right and down from the previous one.
        /// </summary>
        private const float FRIEND_PICTURE_OFFSET = 10.0f;

        public TextMeshProUGUI label;
        public GameObject lockPanel;
        public GameObject numberPanel;
        public GameObject[] starGroup;
        public GameObject collectiblesIcon;
        private RectTransform friendsContainer;
        public Image backgroundImage;
        public Sprite unlockedSprite;
        public Sprite lockedSprite;
        private int worldIndex;
        private int _levelIndex;
        public Sprite connectionUnlockedSprite;
        public Sprite connectionLockedSprite;
        public GameObject lockDate;
        public Image up;
        public Image right;
        public Image down;
        public Image left;
        public Image bossConnection;
		public int friendsCount; //number of friends set

        public bool inversed { get; set; }

        public bool done { get; set;}

        public int levelIndex
        {
            get { return _levelIndex; }
        }

        public void Init(int worldIndex, int levelIndex, int globalIndex, MetaMapMediator.WorldStatus status, int stars, int gridPosition)
        {
            friendsContainer = (RectTransform) transform.FindChild("FriendsContainer");

            // Current counts as completed, so the current level is shown unlocked and numbered.
            bool completed = status == MetaMapMediator.WorldStatus.Done || status == MetaMapMediator.WorldStatus.Current;
            bool locked = status == MetaMapMediator.WorldStatus.Locked;
            bool releaseDate = status == MetaMapMediator.WorldStatus.LockedDate;
            done = completed;
            this.worldIndex = worldIndex;
            _levelIndex = levelIndex;
            
            label.text = globalIndex.ToString();

            numberPanel.SetActive(completed);
            lockPanel.SetActive(locked);
            lockDate.SetActive(releaseDate);

            // Only the group at index stars - 1 is shown: 2 stars shows starGroup[1], and 0 stars
            // shows none. starGroup needs at least three entries.
            for (int i = 0; i < 3; i++)
            {
                starGroup[i].SetActive(stars - 1 == i);
            } 

            backgroundImage.sprite = completed ? unlockedSprite : lockedSprite;

            if (bossConnection)
            {
                bossConnection.sprite = completed ? connectionUnlockedSprite : connectionLockedSprite;
            }

            // Level 0 has no predecessor in the grid, so its link is fixed: left on inversed
            // nodes, down otherwise.
            if (levelIndex == 0)
            {
                if (inversed)
                {
                    left.enabled = true;
                    left.sprite = completed ? connectionUnlockedSprite : connectionLockedSprite;
                } 
                else
                {
                    down.enabled = true;
                    down.sprite = completed ? connectionUnlockedSprite : connectionLockedSprite;
                }        
            } 
            else
            {
                SetNodeConnection(gridPosition, completed);
            }

            // Friend portraits stay visible and the collectibles icon hidden until
            // SetCollectiblesLevelIndex picks this node.
            SetCollectiblesActive(false);
        }

        public void SetNodeConnection(int value, bool unlocked)
        {
            if (value == -1)
            {
                return;
            }

            // value is the container's loop position i: the row is value / 3 and the column is
            // value % 3.
            bool evenRow = Mathf.Floor(value / 3) % 2 == 0;
            Image connection = null;

            // Without inversed, even rows use down, right, right for columns 0 to 2 and odd rows
            // use left, left, down. Inversed swaps the even-row and odd-row tables. Example: value
            // 4 is row 1, column 1, giving left, or right when inversed.
            switch (value % 3)
            {
                case 0:
                    if (evenRow)
                    {
                        connection = !inversed ? down : left;
                    }
                    else
                    {
                        connection = !inversed ? left : down;
                    }
                    break;
                case 1:
                    if (evenRow)
                    {
                        connection = !inversed ? right : left;
                    }
                    else
                    {
                        connection = !inversed ? left : right;
                    }
                    break;
                case 2:
                    if (evenRow)
                    {
                        connection = !inversed ? right : down;
                    }
                    else
                    {
                        connection = !inversed ? down : right;
                    }
                    break;
            }

            // Any non-negative value matches one of the three cases, so connection is set by this
            // point.
            connection.sprite = unlocked ? connectionUnlockedSprite : connectionLockedSprite;
            connection.enabled = true;
        }

        public void AddFriend(GameObject friendItem)
        {
            friendItem.transform.SetParent(friendsContainer);
            friendItem.transform.localScale = Vector3.one;

            // Portraits 0, 1 and 2 land at (0,0), (10,-10) and (20,-20).
            var pos = friendsCount * FRIEND_PICTURE_OFFSET;

            friendItem.transform.localPosition = new Vector3(pos, -pos, 0f);

            friendsCount++;
        }

        public void SetCollectiblesActive(bool active)
        {
            // Portraits are hidden while collectibles are active and shown otherwise; nodes
            // without a collectibles icon only toggle the portraits.
            friendsContainer.gameObject.SetActive(!active);
            if (collectiblesIcon)
            {
                collectiblesIcon.SetActive(active);
            }
        }

        public void Reset()
        {
            if (left)
            {
                left.enabled = false;
            }
            if (right)
            {
                right.enabled = false;
            }
            if (down)
            {
                down.enabled = false;
            }
            if (up)
            {
                up.enabled = false;
            }

            if (friendsContainer)
            {
                // Destroy takes effect after the current frame, so the child count and indices
                // stay stable while the loop runs forward.
                for(int i = friendsContainer.childCount, j = 0; j < i; j++)
                {
                    Destroy(friendsContainer.GetChild(j).gameObject);
                }
            }

            // Resetting the count lets AddFriend place the next portrait at the origin again.
            friendsCount = 0;
        }

        public void Click()
        {
            GetComponentInParent<MetaMapView>().StartLevel(worldIndex, _levelIndex);
        }
    }
}
