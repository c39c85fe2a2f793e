/*
 * Draws the screen selector's buttons by creating copies of one prefab inside two containers: a
 * main list for screens or levels, and a language list. Each button's click handler raises one of
 * the view's events carrying the button's own value, and the mediator listens to those events. The
 * events start with empty delegates, so raising one with no listener does not throw.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama {
    public class ScreenSelectorView : WireableView, IScreenSelectorView
    {
        public GameObject buttonPrefab;
        public GameObject mainButtonContainer;
        public GameObject languageButtonContainer;

        public event System.Action<string> onScreenSelected = delegate { };
        public event System.Action<string> onLanguageSelected = delegate { };
        public event System.Action onShowLevelSelection = delegate { };
        public event System.Action<WorldLevelPair> onLevelSelected = delegate { };
        
        public void UpdateScreenList(List<string> screenIds)
        {
            Log.Debug("UpdateScreenList");
            // Destroyed children remain until the frame ends, so for that frame the container
            // briefly holds both the old and the new buttons.
            CleanContainer(mainButtonContainer);
			
            foreach(string screen in screenIds)
            {
                GameObject screenButton = Instantiate(buttonPrefab);
                screenButton.transform.SetParent(mainButtonContainer.transform);
                // SetParent keeps world scale by default, so the copy is reset to unit scale
                // within its container's layout.
                screenButton.transform.localScale = Vector3.one;
                Button button = screenButton.GetComponent<Button>();
                // Each click handler captures this per-button string, so every button reports its
                // own screen ID.
                string labelText = screen;
                button.onClick.AddListener(() =>
                {
                    OnScreenSelected(labelText);
                });
                // Unlike the language list, this assumes the prefab always has a TextMeshPro
                // label; a missing one throws.
                TextMeshProUGUI label = screenButton.GetComponentInChildren<TextMeshProUGUI>();
                label.text = labelText;
            }
        }

        public void UpdateLanguageList(List<string> languageList)
        {
            CleanContainer(languageButtonContainer);

            foreach(string language in languageList)
            {
                GameObject button = Instantiate(buttonPrefab);
                button.transform.SetParent(languageButtonContainer.transform);
                button.transform.localScale = Vector3.one;
                Button btn = button.GetComponent<Button>();
                string labelText = language;
                btn.onClick.AddListener(() =>
                {
                    OnLanguageSelected(labelText);
                });
                TextMeshProUGUI label = button.GetComponentInChildren<TextMeshProUGUI>();
                if (label != null)
                {
                    label.text = labelText;
                }
            }
        }
        
        public void ShowLevelButtonList(Dictionary<WorldLevelPair, string> levelButtonData)
        {
            Log.Debug("ShowLevelButtonList");
            // Replaces the screen buttons in the same container, so the screen list is gone until
            // UpdateScreenList runs again.
            CleanContainer(mainButtonContainer);

            foreach (KeyValuePair<WorldLevelPair, string> pair in levelButtonData)
            {
                var text = pair.Value;
                var worldLevelPair = pair.Key;
                
                GameObject button = Instantiate(buttonPrefab);
                button.transform.SetParent(mainButtonContainer.transform);
                button.transform.localScale = Vector3.one;
                Button btn = button.GetComponent<Button>();
                btn.onClick.AddListener(() =>
                {
                    OnLevelSelected(worldLevelPair);
                });
				
                TextMeshProUGUI label = button.GetComponentInChildren<TextMeshProUGUI>();
                label.text = text;
            }
        }

        public void ShowLanguageSelection(bool show)
        {
            languageButtonContainer.SetActive(show);
        }

        void OnScreenSelected(string screenId)
        {
             onScreenSelected(screenId);
        }

        void OnLanguageSelected(string language)
        {
             onLanguageSelected(language);
        }

        /// <summary>
        /// Public, unlike the other raisers, so it can be bound to a button in the scene directly
        /// rather than created in code.
        /// </summary>
        public void OnShowLevelSelection()
        {
        	onShowLevelSelection();
        }

        void OnLevelSelected(WorldLevelPair worldLevelPair)
        {
            onLevelSelected(worldLevelPair);
        }

        /// <summary>
        /// Indexing forward is safe because Destroy is deferred until the frame ends, so childCount
        /// and child positions stay the same during the loop.
        /// </summary>
        void CleanContainer(GameObject container)
        {
            for (int i = 0; i < container.transform.childCount; i++)
            {
                Object.Destroy(container.transform.GetChild(i).gameObject);
            }
        }
    }
}
