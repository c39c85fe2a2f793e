/*
 * One entry in a story book list of comics. It switches its locked, unlocked, preview and overlay
 * objects by state and reports its world and comic ids when pressed. Callers set worldId, comicId
 * and the overlay texts before SetState, since SetState builds the title and overlay label from
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using System;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class StoryBookComicEntry : MonoBehaviour
    {
        public GameObject lockedEntry;
        public GameObject unlockedEntry;

        public GameObject previewLocked;
        public GameObject previewPlay;
        public GameObject overlay;

        public TextMeshProUGUI lockedComicTitleLabel;
        public TextMeshProUGUI lockedComicBodyLabel;
        public TextMeshProUGUI unlockedComicTitleLabel;
        public TextMeshProUGUI unlockedComicBodyLabel;
        public TextMeshProUGUI overlayLabel;

        public Image previewBackgroundImage;

        public List<GameObject> previewComicList;

        public Material lockedMaterial;

        public event Action<int, int> onPressed = delegate {};

        public string overlayDownloadingText { get; set; }
        public string overlayFailedText { get; set; }

        public int worldId { get; set; }
        public int comicId { get; set; }

        public void SetState(StoryBookComicEntryState state, int previewIndex = -1)
        {
            // Locked and ContentMissing share the locked layout; Downloading and Failed hide both
            // layouts and show only the overlay.
            lockedEntry.SetActive(state == StoryBookComicEntryState.Locked || state == StoryBookComicEntryState.ContentMissing);
            unlockedEntry.SetActive(state == StoryBookComicEntryState.Play);

            previewLocked.SetActive(state == StoryBookComicEntryState.Locked);
            previewPlay.SetActive(state == StoryBookComicEntryState.Play || state == StoryBookComicEntryState.ContentMissing);

            // All previews are hidden first, so at most one shows after the call.
            previewComicList.ForEach(o => o.SetActive(false));

            overlay.SetActive(state == StoryBookComicEntryState.Downloading || state == StoryBookComicEntryState.Failed);
            // Every state other than Downloading gets the failed text, though the overlay is
            // visible only for Failed.
            overlayLabel.text = (state == StoryBookComicEntryState.Downloading ? overlayDownloadingText : overlayFailedText);

            if (state == StoryBookComicEntryState.Play || state == StoryBookComicEntryState.ContentMissing)
            {
                // ContentMissing greys the preview with the locked material; for Play, null
                // restores Unity's default material.
                var material = (state == StoryBookComicEntryState.ContentMissing) ? lockedMaterial : null;

                // Comic ids count from 0 but display from 1: world 3, comic 0 reads 3-1.
                var comicTitle = string.Format("{0}-{1}", worldId, comicId + 1);
                // A negative index, the default, falls back to the first preview; the index must
                // stay below the list's count.
                var currentPreview = previewComicList[previewIndex >= 0 ? previewIndex : 0];
                currentPreview.SetActive(true);

                previewBackgroundImage.material = material;

                var layerList = new List<Image>(currentPreview.GetComponentsInChildren<Image>());
                layerList.ForEach(i => { i.material = material; });

                var comicIdLabel = currentPreview.GetComponentInChildren<TextMeshProUGUI>();
                comicIdLabel.text = comicTitle;
                // Only ContentMissing forces gray; Play keeps whatever color the label already
                // has.
                comicIdLabel.color = (state == StoryBookComicEntryState.ContentMissing) ? Color.gray : comicIdLabel.color;
            }
        }

        public void OnPressed()
        {
            onPressed(worldId, comicId);
        }

        public enum StoryBookComicEntryState
        {
            Locked,
            ContentMissing,
            Play,
            Downloading,
            Failed
        }
    }
}
