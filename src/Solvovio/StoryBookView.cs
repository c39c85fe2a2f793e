/*
 * Lays out the story book as a scrolling list and reports presses back to the mediator.
 * StoryBookComicData carries one comic's texts, state and ids from the mediator. Init instantiates
 * a chapter header whenever the world id changes, followed by one entry per comic, keeping each
 * entry for later state updates through SetEntryState. Entry and close presses are forwarded as
 * events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


namespace Alsanor.Solvovio
{
    /// <summary>
    /// Per-comic data filled by the mediator. previewScreenshotId is used as an index into
    /// comicScreenshots.
    /// </summary>
    public class StoryBookComicData
    {
        public string lockedComicTitle;

        public string lockedComicBody;

        public string unlockedComicTitle;

        public string unlockedComicBody;

        public string overlayDownloading;

        public string overlayFailed;

        public Sprite previewScreenshot;

        public int previewScreenshotId;

        public StoryBookComicEntry.StoryBookComicEntryState state;

        public int worldId;

        public int comicId;
    }

    public class StoryBookView : WireableView, IStoryBookView
    {
        public Sprite[]                     comicScreenshots;
        public GameObject                   storyBookEntryPrefab;
        public GameObject                   chapterPrefab;
        public GameObject                   content;
        public TextMeshProUGUI              title;
        public ScrollRect                   scrollRect;
           
        /// <summary>
        /// Entries created by Init, searched by world and comic id in SetEntryState.
        /// </summary>
        private List<StoryBookComicEntry>   _comicEntries = new List<StoryBookComicEntry>();
        
        public event Action<int, int>       onEntryPressed = delegate {};
        public event Action                 onClosePressed = delegate {};

        public string titleText
        {
            set { title.text = value; }
        }

		/// <summary>
		/// Expects comics to be grouped by world, because a new chapter header is added each time
		/// worldId differs from the previous item. An out-of-range chapter or screenshot index logs
		/// an error and uses the last available one.
		/// </summary>
		public void Init(List<StoryBookComicData> comics, List<string> chapters, int worldStart = 0, int comicStart = 0)
        {
			this._comicEntries.Clear();
			// num holds the current world (-1 before the first item). index counts created
			// children and index2 records the child position of the start entry.
			int num = -1;
			int index = 0;
			int index2 = 0;
			using(List<StoryBookComicData>.Enumerator enumerator = comics.GetEnumerator())
	        {
				while(enumerator.MoveNext())
	            {
					StoryBookComicData current = enumerator.Current;
					if (num != current.worldId)
					{
						num = current.worldId;
						if (num >= chapters.Count) 
						{
							Log.Error("STORYBOOK : Missing chapter for world" + num);
						}
						GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.chapterPrefab);
						gameObject.transform.SetParent(this.content.transform);
						gameObject.transform.localScale = Vector3.one;
						gameObject.GetComponent<TextMeshProUGUI>().text = chapters[Math.Min(num, chapters.Count - 1)];
						index++;
					}
					GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.storyBookEntryPrefab);
					gameObject2.transform.SetParent(this.content.transform);
					gameObject2.transform.localScale = Vector3.one;
					StoryBookComicEntry component = gameObject2.GetComponent<StoryBookComicEntry>();
					component.lockedComicTitleLabel.text = current.lockedComicTitle;
					component.lockedComicBodyLabel.text = current.lockedComicBody;
					component.unlockedComicTitleLabel.text = current.unlockedComicTitle;
					component.unlockedComicBodyLabel.text = current.unlockedComicBody;
					component.overlayDownloadingText = current.overlayDownloading;
					component.overlayFailedText = current.overlayFailed;
                    if (current.previewScreenshotId >= this.comicScreenshots.Length)
                    {
                        Log.Error("STORYBOOK : Missing comic screenshot for world " + current.previewScreenshotId);
                    }
                    component.previewBackgroundImage.sprite = this.comicScreenshots[Math.Min(current.previewScreenshotId, this.comicScreenshots.Length-1)];
					component.worldId = current.worldId;
					component.comicId = current.comicId;
					component.SetState(current.state, (current.comicId != comics.Count - 1) ? current.comicId : (component.previewComicList.Count - 1));
					component.onPressed += this.OnEntryPressed;
					this._comicEntries.Add(component);
					if (worldStart == current.worldId && comicStart == current.comicId)
					{
						index2 = index;
					}
					index++;
				}
	        }
			// Scrolls so the start entry sits near the top. For example, with two chapters of
			// three comics each (8 children), starting at world 1 comic 0 gives index2 = 5 and a
			// position of 1 - 5/8 = 0.375. With no match, index2 stays 0 and the list is at the
			// top.
			this.scrollRect.normalizedPosition = new Vector2(0f, 1f - (float)index2 / (float)this.content.transform.childCount);
		}

        /// <summary>
        /// Expects Init to have created an entry for this world and comic pair.
        /// </summary>
        public void SetEntryState(int worldId, int comicId, StoryBookComicEntry.StoryBookComicEntryState state)
        {
            StoryBookComicEntry storyBookComicEntry = _comicEntries.Find(e => e.worldId == worldId && e.comicId == comicId);

            storyBookComicEntry.SetState(state, -1); 
        }

        private void OnEntryPressed(int worldId, int comicId)
        {
            onEntryPressed(worldId, comicId);
        }

        public void OnClosePressed()
        {
            onClosePressed();
        }

        private void OnDestroy()
        {
            storyBookEntryPrefab = null;
            chapterPrefab = null;
        }
    }
}
