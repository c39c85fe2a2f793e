/*
 * Shows a short dialog of up to three messages as item views stacked over a background panel that
 * fades in and out. InitializeDialog clears any earlier items and creates one item view per
 * message under dialogContainer. It then fades the panel in, and only after that reveals the first
 * item. Each click reveals the next item and calls SetInactive on the previous one. A click after
 * the last item, or OnSkip, starts the close: the panel fades out, Finish is called on every item,
 * and after the fade time the items are destroyed and dialogFinishedAction is raised. _started
 * blocks clicks until the first item is visible, and _finished keeps the close from starting
 * twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Alsanor.Futurama
{
    public class ModalView : WireableView, IPointerClickHandler, IModalView
    {
        public class ModalDialogViewData
        {
            public string character { get; set; }
            public string characterName { get; set; }
            public string text { get; set; }
            public string expression { get; set; }
            public string skin { get; set; }
        }

        public enum ModalDirection
        {
            left,
            right
        }

        const float BACKGROUND_ALPHA = 0.8f;
        const float BACKGROUND_TWEEN_DURATION_IN = 0.5f;
        const float BACKGROUND_TWEEN_DURATION_OUT = 0.3f;


        // dialog prefabs
        public GameObject dialogContainer;
        public GameObject dialogPrefab;

        // dialog
        public Image panelBackground;

        public TMPro.TextMeshProUGUI skipText;

        public event System.Action onNext = () => { };
        public event System.Action onRemoveModal = () => { };
        public event System.Action dialogFinishedAction = () => { };

        List<ModalDialogViewData> _currentDialog;
        bool _finished;
        bool _started;
        int _currentIndex;
        List<ModalDialogItemView> _currentDisplayed;

        public void InitializeDialog(List<ModalDialogViewData> newDialog)
        {
            // A dialog of more than three messages is rejected with a warning before anything is
            // cleared, so a dialog already on screen keeps showing.
            if (newDialog.Count > 3)
            {
                Log.Warning("Modal Dialogs should not be longer than 3 !");
                return;
            }

            // CleanUp must run before the new lists are assigned, because it sets both lists to
            // null and resets _currentIndex to 0.
            CleanUp();

            _finished = false;
            _started = false;
            _currentDialog = newDialog;
            _currentDisplayed = new List<ModalDialogItemView>();

            Prepare();
            // The first Next call waits inside StartDialog until the fade-in coroutine has
            // finished.
            StartCoroutine(StartDialog());
        }

        IEnumerator StartDialog()
        {
            yield return StartCoroutine(FadePanelBackgroundAlpha(0f, BACKGROUND_ALPHA, BACKGROUND_TWEEN_DURATION_IN));

            Next();
            _started = true;
        }

        void Prepare()
        {
            // The counter goes up by one whenever the speaker differs from the previous message,
            // and an even value means left. For example, speakers A, A, B, A give 0, 0, 1, 2,
            // which places them left, left, right, left.
            var direction = 0;

            for (var i = 0; i < _currentDialog.Count; i++)
            {
                var message = _currentDialog[i];
                var instantiated = Instantiate(dialogPrefab);
                var itemView = instantiated.GetComponent<ModalDialogItemView>();

                if (i > 0)
                {
                    direction += (_currentDialog[i - 1].character == message.character) ? 0 : 1;
                }

                itemView.direction = direction % 2 == 0 ? ModalDirection.left : ModalDirection.right;
                itemView.SetSpeechbubbleText(message.text);
                itemView.SetCharacter(message.character, message.characterName, message.expression, message.skin);

                itemView.transform.SetParent(dialogContainer.transform, false);

                _currentDisplayed.Add(itemView);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks are ignored during the fade-in, before any dialog has been set, and after
            // CleanUp has set the lists to null.
            if (!_started || _currentDisplayed == null || _currentDialog == null) return;

            // _currentIndex counts the items already shown, and Prepare adds one item per message,
            // so this test also keeps Next within _currentDisplayed.
            if (_currentIndex < _currentDialog.Count)
            {
                Next();
            }
            else
            {
                if (_finished) return;
                _finished = true;
                // Only the click path raises onRemoveModal; OnSkip goes straight to the close.
                onRemoveModal.Invoke();
                StartCoroutine(FinishAndCleanUp());
            }
        }

        public void OnSkip()
        {
            if (_finished) return;
            _finished = true;
            // StopAllCoroutines also stops a fade-in that is still running, so StartDialog never
            // calls Next after a skip.
            StopAllCoroutines();
            StartCoroutine(FinishAndCleanUp());
        }

        void Next()
        {
            Log.Assert(_currentIndex < _currentDisplayed.Count && _currentIndex >= 0,
                "MODAL: Next() failed -> _currentIndex (" + _currentIndex + ") is not in range [0, " +
                _currentDisplayed.Count + "]");

            // Every item before the new one except the one just before it was made inactive on an
            // earlier call.
            if (_currentIndex > 0)
            {
                _currentDisplayed[_currentIndex - 1].SetInactive();
            }

            _currentDisplayed[_currentIndex].Show();
            _currentIndex++;

            onNext.Invoke();
        }

        IEnumerator FadePanelBackgroundAlpha(float fromAlpha, float targetAlpha, float duration)
        {
            var currentAlpha = fromAlpha;
            var time = 0f;
            var delay = new WaitForFixedUpdate();

            // Mathf.Lerp clamps t to 1, so the loop ends once time reaches the duration and alpha
            // equals the target exactly. For example, with a 0.5 duration the loop ends on the
            // first step where time is at least 0.5.
            while (currentAlpha != targetAlpha)
            {
                currentAlpha = Mathf.Lerp(fromAlpha, targetAlpha, time / duration);
                Color color = panelBackground.color;
                color.a = currentAlpha;
                panelBackground.color = color;

                // The elapsed time grows by Time.deltaTime, while each wait lasts until the next
                // fixed update.
                time += Time.deltaTime;
                yield return delay;
            }

            yield return null;
        }

        IEnumerator FinishAndCleanUp()
        {
            // The items are collected before CleanUp runs, so Finish can play on them while the
            // panel fades out.
            var items = GetComponentsInChildren<ModalDialogItemView>();

            StartCoroutine(FadePanelBackgroundAlpha(BACKGROUND_ALPHA, 0f, BACKGROUND_TWEEN_DURATION_OUT));

            foreach (var item in items)
            {
                item.Finish();
            }

            // The wait matches the fade-out duration, so the items are destroyed only after the
            // background has finished fading.
            yield return new WaitForSeconds(BACKGROUND_TWEEN_DURATION_OUT);

            CleanUp();

            dialogFinishedAction();
        }

        void CleanUp()
        {
            foreach (Transform child in dialogContainer.transform)
            {
                // Unity's Destroy takes effect at the end of the frame, so these children still
                // exist until then.
                Destroy(child.gameObject);
            }

            _currentDisplayed = null;
            _currentDialog = null;
            _currentIndex = 0;
        }

        /// <summary>
        /// Reset destroys the items and clears the lists but leaves _started and _finished as they
        /// are.
        /// </summary>
        public void Reset()
        {
            CleanUp();
        }

        public void SetSkipText(string text)
        {
            skipText.text = text;
        }

        void OnDestroy()
        {
            dialogPrefab = null;
        }
    }
}
