/*
 * Slides a sidebar panel out to show one of several content views, created on first use, and
 * slides it back when closed, using one DOTween sequence. SwitchTabTo works out the new tab and
 * builds its content if needed. AnimateTabSwitch then fades content, swaps which content is
 * active, moves the panel by the content's width and fades a dark overlay. Tab clicks and Close
 * are only reported through onSwitchTab, and the mediator calls SwitchTabTo back.
 * onSwitchTabFinished marks the end of each tween except the first. Start builds tab 0 and then
 * animates to closed, so the sidebar begins hidden.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class SidebarView : WireableView, ISidebarView
    {
        public event Action<int> onSwitchTab = delegate { };
        public event Action onSwitchTabFinished = delegate { };

        public RectTransform panel;                

        public string[] contentPrefabs;
        public GameObject[] contentViews;
        public GameObject contentContainer;

        public SidebarTabButtonView[] tabButtons;
        public Transform rivetsTransform;
        public Transform borderTransform;

        public GameObject closeToucharea;
        public Image darkoverlay;
        public CanvasGroup contentGroup;

        private int _currentTabIndex;

        private Sequence _tweenSequence;
        private bool _initialized;

        void Awake()
        {
            // Start relies on this being 0: after tab 0 is built, SwitchTabTo(-1) takes the
            // "different tab" branch and animates to closed.
            _currentTabIndex = 0;
        }
        
        void Start()
        {
            // Stays false until the first tween completes, so the closing animation started here
            // does not raise onSwitchTabFinished.
            _initialized = false;
            CreateSubView(0);
            SwitchTab();
            SwitchTabTo(-1);
        }

        // UI Buttons

        private void CreateSubView(int index)
        {
            // Instantiates the prefab named at this index under contentContainer.
            IMediatableView view = ViewUtilitites.CreateSubView(contentPrefabs[index], contentContainer);
            
            GameObject content = (view as MonoBehaviour).gameObject;
            var rect = content.transform as RectTransform;
            
            // Pins the content to its anchor and zeroes the height delta, so its height follows
            // the anchors while its width stays the prefab's. That width later sets how far the
            // panel slides.
            rect.anchoredPosition = Vector2.zero;
            Vector2 size = rect.sizeDelta;
            size.y = 0.0f;
            rect.sizeDelta = size;
            // Starts inactive; SwitchTab decides which content is shown.
            content.SetActive(false);
            contentViews[index] = content;
        }

        public void Close()
        {
            onSwitchTab(-1);
        }

        public void OnSwitchTab(int tabIndex)
        {
            onSwitchTab(tabIndex);
        }

        public void SwitchTabTo(int tabIndex)
        {
            // Ignored while a tween is still playing, so a click during an animation has no effect
            // here.
            if (_tweenSequence != null && _tweenSequence.IsPlaying())
            {
                return;
            }

            GameObject content = null;
            float width = 0.0f;

            var previousTabIndex = _currentTabIndex;
            // Asking for the tab already open closes the sidebar (index -1). The close touch area
            // turns on for any change, including a change to -1. It is turned off only when a
            // closing tween finishes.
            if (tabIndex != _currentTabIndex)
            {
                _currentTabIndex = tabIndex;
                closeToucharea.SetActive(true);
            }
            else
            {
                _currentTabIndex = -1;
            }

            if (_currentTabIndex > -1)
            {
                if (contentViews == null)
                {
                    contentViews = new GameObject[contentPrefabs.Length];
                }

                if (contentViews[_currentTabIndex] == null)
                {
                    CreateSubView(_currentTabIndex);
                }

                content = contentViews[_currentTabIndex];
                // The content width is how far the panel slides out. When closing, width stays 0
                // and the panel returns to x 0.
                width = content.GetComponent<RectTransform>().sizeDelta.x;
            }
            AnimateTabSwitch(width, previousTabIndex);

            UpdateSelection();
        }

        /// <summary>
        /// Switching between two open tabs, say 1 to 2, runs fade out 0.25s, swap content, move
        /// panel 0.25s, fade in 0.25s. Opening from closed skips both fades. Closing skips the
        /// fade-out but still fades content back in after the slide. The overlay fade starts at
        /// time 0 and lasts 0.5s, going to 0.8 alpha when a tab is open and to 0 when closed.
        /// </summary>
        private void AnimateTabSwitch(float width, int previousTabIndex)
        {
            _tweenSequence = DOTween.Sequence();
            if (previousTabIndex >= 0 && _currentTabIndex >= 0)
            {
                _tweenSequence.Append(contentGroup.DOFade(0.0f, 0.25f));
            }
            // SwitchTab runs after the fade-out, so old content is swapped only while it is
            // invisible.
            _tweenSequence.AppendCallback(SwitchTab);            
            // A negative x slides the panel left by the content width.
            _tweenSequence.Append(panel.DOAnchorPos(new Vector2(-width, 0.0f), 0.25f));
            if (previousTabIndex >= 0)
            {
                _tweenSequence.Append(contentGroup.DOFade(1.0f, 0.25f));
            }
            _tweenSequence.Insert(0.0f, darkoverlay.DOFade(_currentTabIndex < 0 ? 0.0f : 0.8f, 0.5f));
            _tweenSequence.OnComplete(OnTweenFinished);
            _tweenSequence.Play();
        }

        private void OnTweenFinished()
        {
            if (_currentTabIndex < 0)
            {
                closeToucharea.SetActive(false);
            }
            if(_initialized)
            {
                onSwitchTabFinished();
                
            }
            else
            {
                _initialized = true;
            }
        }

        private void SwitchTab()
        {
            // Tabs never opened still have null slots and are skipped.
            for (int i = 0; i < contentViews.Length; ++i)
            {
                var content = contentViews[i];
                if (content == null)
                {
                    continue;
                }
                contentViews[i].SetActive(i == _currentTabIndex);
            }
        }

        private void UpdateSelection()
        {
            // When the tabs, border and rivets share a parent, this yields the draw order
            // unselected tabs, border, selected tab, rivets. SetSelected moves the selected tab
            // last, after the border.
            borderTransform.SetAsLastSibling();
            for (var i = 0; i < tabButtons.Length; ++i)
            {
                tabButtons[i].SetSelected(i == _currentTabIndex);
            }
            rivetsTransform.SetAsLastSibling();
        }

        public void TriggerAnimation(string animationTrigger, float startDelay = 0, Action callback = null)
        {
            // Does nothing while this object is inactive, since a coroutine cannot start on an
            // inactive GameObject.
            if (gameObject.activeSelf)
            {
                StartCoroutine(TriggerAnimationAndExecute(animationTrigger, startDelay, callback));
            }
        }

        private IEnumerator TriggerAnimationAndExecute(string animationTrigger, float startDelay = 0, Action callback = null)
        {
            Animator animator = this.GetComponent<Animator>();
            if (animator != null)
            {
                yield return new WaitForSeconds(startDelay);
                animator.SetTrigger(animationTrigger);
                yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
            }
            // The callback also runs when there is no Animator, with no delay in that case.
            if (callback != null)
            {
                callback();
            }
            yield return null;
        }

        private void OnDestroy()
        {
            // Stops any animation coroutine still waiting, so its callback does not run after
            // destruction.
            StopAllCoroutines();
        }
    }
}
