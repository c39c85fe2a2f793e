/*
 * Runs the loading screen shown at app start, fitting its layout to the screen orientation and
 * cycling through localized loading titles. Awake registers this screen's localization data and
 * picks the system or default language before Start reads any text. Start collects the titles from
 * numbered keys and shuffles them. Update then checks each frame for an orientation change, which
 * re-runs the layout, and counts down a timer that swaps in the next title.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Futurama {

    /// <summary>
    /// RequireComponent guarantees that the GetComponent call in Awake finds a LocalizationService,
    /// which Start then uses without a null check.
    /// </summary>
    [RequireComponent(typeof(LocalizationService))]
    public class AppStartLoadingView : MonoBehaviour {

        /// <summary>
        /// Titles are read from this prefix plus 0, 1, 2 and so on, stopping at the first missing
        /// number.
        /// </summary>
        private const string LOCALIZATION_KEY_BASE = "loading_title_";
        private const int MAX_TITLES_TO_DISPLAY = 20;
        private const string LOCALIZATION_CONTEXT = "loadingScreenText";
        private const float TEXT_DISPLAY_DURATION = 4.0f;

        public TextMeshProUGUI textLabel;
        public RectTransform introScreen;
        public RectTransform skyGradientTexture;

        public LocalizationSerializableDataV1 localizationData;

        private LocalizationService _localizationService;
        private List<string> _titles = new List<string>();
        /// <summary>
        /// Index of the next title to show; it wraps to 0 once it passes the end of the list.
        /// </summary>
        private int _currentTitle;
        /// <summary>
        /// Seconds left before the next title is shown; Start sets it to 2 so the first title
        /// appears after a short pause.
        /// </summary>
        private float _currentDelay;
        private ScreenOrientation _currentOrientation;

        private void Awake() {
            _localizationService = GetComponent<LocalizationService>();
            _currentOrientation = Screen.orientation;
            SetupLayout(_currentOrientation);

            if (_localizationService != null && localizationData != null) {
                _localizationService.AddContext(LOCALIZATION_CONTEXT, localizationData.GetAsLocalizationContext());
                _localizationService.SetLanguage(_localizationService.GetSystemOrDefaultLanguage());
            }
        }

        /// <summary>
        /// Example: if loading_title_0 to loading_title_4 exist and loading_title_5 does not, five
        /// titles are loaded, and a loading_title_7 would be ignored.
        /// </summary>
        private void Start() {
            textLabel.text = string.Empty;
            _currentDelay = 2;

            for (int i = 0; i < MAX_TITLES_TO_DISPLAY; i++) {
                string key = LOCALIZATION_KEY_BASE + i;
                if (_localizationService.HasKey(key)) {
                    _titles.Add(_localizationService.GetText(key));
                } else {
                    break;
                }
            }

            _titles.Shuffle();
        }

        /// <summary>
        /// Unknown and any orientation not listed fall back to the portrait layout.
        /// </summary>
        private void SetupLayout(ScreenOrientation orientation) {
            switch (orientation) {
                case ScreenOrientation.Portrait:
                case ScreenOrientation.PortraitUpsideDown:
                case ScreenOrientation.Unknown:
                    SetupPortraitLayout();
                    break;
                case ScreenOrientation.LandscapeLeft:
                case ScreenOrientation.LandscapeRight:
                    SetupLandscapeLayout();
                    break;
                default:
                    SetupPortraitLayout();
                    break;
            }
        }

        private void SetupPortraitLayout() {
            introScreen.localScale = new Vector3(1.0f, 1.0f, 1.0f); ;
            introScreen.anchoredPosition = new Vector2(-150, introScreen.anchoredPosition.y);

            Vector2 oldSkySize = skyGradientTexture.sizeDelta;
            skyGradientTexture.sizeDelta = new Vector2(oldSkySize.x, 1967.0f);

            textLabel.text = textLabel.text; //dirty hack to make textMesh refresh
            textLabel.ForceMeshUpdate();
        }

        /// <summary>
        /// Scales the intro up and recentres it horizontally, and gives the sky gradient a shorter
        /// height than the portrait layout does.
        /// </summary>
        private void SetupLandscapeLayout() {
            introScreen.localScale = new Vector3(1.78f, 1.78f, 1.78f);
            introScreen.anchoredPosition = new Vector2(0, introScreen.anchoredPosition.y);

            Vector2 oldSkySize = skyGradientTexture.sizeDelta;
            skyGradientTexture.sizeDelta = new Vector2(oldSkySize.x, 833.0f);

            textLabel.text = textLabel.text; //dirty hack to make textMesh refresh
            textLabel.ForceMeshUpdate();
        }

        /// <summary>
        /// With three titles, index 0 shows at about 2 s, index 1 at 6 s, index 2 at 10 s, then
        /// index 0 again at 14 s.
        /// </summary>
        private void Update() {
            ScreenOrientation orientation = Screen.orientation;
            if (orientation != _currentOrientation) {
                _currentOrientation = orientation;
                SetupLayout(_currentOrientation);
            }

            // If no titles were found, the countdown stays at or below zero and the label keeps
            // the empty text from Start.
            if (_currentDelay > 0) {
                _currentDelay -= Time.deltaTime;
            } else {
                if (_titles.Count > 0) {
                    if (_currentTitle >= _titles.Count) {
                        _currentTitle = 0;
                    }

                    textLabel.text = _titles[_currentTitle];
                    _currentTitle++;
                    _currentDelay = TEXT_DISPLAY_DURATION;
                }
            }
        }
    }
}
