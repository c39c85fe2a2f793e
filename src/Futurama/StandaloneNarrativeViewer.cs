/*
 * Runs a standalone browser for narrative content. Start finds the comic, modal, localization,
 * audio and asset services in the scene, loads world and CDN configuration JSON from Resources,
 * builds the world and language buttons and selects English. Picking a world tints its button
 * green and rebuilds the comic and modal grids for that world. Picking a comic or modal hides this
 * menu and plays that content. The finish callbacks destroy spawned spine controllers, reset the
 * modal view and show the menu again. Comic and modal handlers index the world list with
 * _currentWorld, so a world click must come before them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
	public class StandaloneNarrativeViewer : MonoBehaviour
	{
		private const string WORLDCONFIG_PATH = "Configuration/worlds";
		private const string CDNCONFIG_PATH = "Configuration/cdn";

		public GameObject worldButtonGrid;
		public GameObject comicButtonGrid;
		public GameObject modalButtonGrid;
		public GameObject languageButtonGrid;

		public GameObject buttonPrefab;


		private IWorldConfig _worldConfig;
		private ComicView _comicView;
		private ModalView _modalView;
		private LocalizationService _locaService;
		private AssetService _assetService;

		private int _currentComicPart;
		private Comic _currentComic;

		/// <summary>
		/// Stays -1 until a world is picked; comic and modal buttons are only built after
		/// OnWorldSelected sets it.
		/// </summary>
		private int _currentWorld = -1;

		void Start()
		{
			_comicView = FindObjectOfType<ComicView>();
			_comicView.onComicFinished += OnComicFinished;
			_comicView.gameObject.SetActive(false);

			// Each step event immediately advances the comic to its next step, with no other
			// handling.
			_comicView.onNextStep += (arg1, arg2) => { _comicView.StartNextStep(); };

			_modalView = FindObjectOfType<ModalView>();
			_modalView.gameObject.SetActive(false);

			_locaService = FindObjectOfType<LocalizationService>();
			var audioService = FindObjectOfType<AudioService>();
			audioService.SetUserPreferences(true, true);

			Debug.Log("Load world config from: " + WORLDCONFIG_PATH);
			TextAsset worldBinaryData = (TextAsset)Resources.Load(WORLDCONFIG_PATH);
			// The text asset is parsed into a JSON tree and applied to a fresh WorldConfig.
			JSONNode worldBinaryDataAsJSON = JSON.Deserialize(worldBinaryData.text);
			_worldConfig = new WorldConfig();
			_worldConfig.Update(worldBinaryDataAsJSON);

			TextAsset cdnBinaryData = (TextAsset)Resources.Load(CDNCONFIG_PATH);
			JSONNode cdnBinaryDataAsJSON = JSON.Deserialize(cdnBinaryData.text);
			var cdnConfig = new CDNConfig();
			cdnConfig.Update(cdnBinaryDataAsJSON);

			_assetService = FindObjectOfType<AssetService>();
			// The asset service receives the CDN config before any comic can be started.
			_assetService.cdnConfig = cdnConfig;

			CreateWorldButtons();
			CreateLanguageButtons();

			// Called after the language buttons exist, so the coloring loop can find and tint the
			// English button.
			OnLanguageSelected("en");
		}

		public void Quit()
		{
			Application.Quit();
		}

		private void CreateWorldButtons()
		{
			// Unity's Destroy is deferred to the end of the frame, so childCount stays stable
			// while this loop runs.
			for (int i = 0; i < worldButtonGrid.transform.childCount; i++)
			{
				Destroy(worldButtonGrid.transform.GetChild(i).gameObject);
			}

			for (int i = 0; i < _worldConfig.worlds.Count; i++)
			{
				// Copies the loop variable so each button's lambda captures its own world index.
				int index = i;

				var world = _worldConfig.worlds[i];
				// Worlds with no comics and no modals get no button.
				if (world.comics.Count + world.modals.Count <= 0)
				{
					continue;
				}

				var go = Instantiate<GameObject>(buttonPrefab.gameObject);
				go.SetActive(true);
				go.transform.SetParent(worldButtonGrid.transform);
				// SetParent keeps world position by default, so local position and scale are reset
				// to zero and one afterwards.
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;

				var button = go.GetComponent<Button>();
				button.onClick.AddListener(() => OnWorldSelected(index));

				var label = go.GetComponentInChildren<TMPro.TextMeshProUGUI>();
				label.text = world.id;
			}
		}

		private void CreateComicButtons()
		{
			for (int i = 0; i < comicButtonGrid.transform.childCount; i++)
			{
				Destroy(comicButtonGrid.transform.GetChild(i).gameObject);
			}

			for (int i = 0; i < _worldConfig.worlds[_currentWorld].comics.Count; i++)
			{
				int index = i;
				var go = Instantiate<GameObject>(buttonPrefab.gameObject);
				go.SetActive(true);
				go.transform.SetParent(comicButtonGrid.transform);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;

				var button = go.GetComponent<Button>();
				button.onClick.AddListener(() => OnComicSelected(index));

				var label = go.GetComponentInChildren<TMPro.TextMeshProUGUI>();
				// Labels are one-based and zero-padded, e.g. index 0 shows "comic 01".
				label.text = "comic " + (index + 1).ToString ("00");
			}
		}

		private void CreateModalButtons()
		{
			for (int i = 0; i < modalButtonGrid.transform.childCount; i++)
			{
				Destroy(modalButtonGrid.transform.GetChild(i).gameObject);
			}

			for (int i = 0; i < _worldConfig.worlds[_currentWorld].modals.Count; i++)
			{
				int index = i;
				var go = Instantiate<GameObject>(buttonPrefab.gameObject);
				go.SetActive(true);
				go.transform.SetParent(modalButtonGrid.transform);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;

				var button = go.GetComponent<Button>();
				button.onClick.AddListener(() => OnModalSelected(index));

				var label = go.GetComponentInChildren<TMPro.TextMeshProUGUI>();
				label.text = "modal " + (index + 1).ToString ("00");
			}
		}

		private void CreateLanguageButtons()
		{
			for (int i = 0; i < languageButtonGrid.transform.childCount; i++)
			{
				Destroy(languageButtonGrid.transform.GetChild(i).gameObject);
			}

			for (int i = 0; i < LocalizationConstant.SUPPORTED_LANGUAGES.Count; i++)
			{
				// Captured per iteration so each language button passes its own code.
				string language = LocalizationConstant.SUPPORTED_LANGUAGES[i];
				var go = Instantiate<GameObject>(buttonPrefab.gameObject);
				go.SetActive(true);
				go.transform.SetParent(languageButtonGrid.transform);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;

				var button = go.GetComponent<Button>();
				button.onClick.AddListener(() => OnLanguageSelected(language));

				var label = go.GetComponentInChildren<TMPro.TextMeshProUGUI>();
				label.text = language;
			}
		}

		private void OnWorldSelected(int index)
		{
			_currentWorld = index;

			// Colorize
			for (int i = 0; i < worldButtonGrid.transform.childCount; i++)
			{
				// Buttons are tinted by child order: the clicked index turns green and the rest
				// return to white.
				var button = worldButtonGrid.transform.GetChild(i).gameObject.GetComponent<Button>();
				// ColorBlock is a struct, so it is copied, edited and assigned back for the change
				// to take effect.
				var colors = button.colors;
				if(i == index)
				{
					colors.normalColor = Color.green;	
				}
				else
				{
					colors.normalColor = Color.white;
				}
				button.colors = colors;
			}

			CreateComicButtons();
			CreateModalButtons();
		}

		private void OnComicSelected(int index)
		{
			gameObject.SetActive(false);
			_comicView.gameObject.SetActive(true);
			_currentComicPart = 0;
			_currentComic = _worldConfig.worlds[_currentWorld].comics[index];
			// The first resource path is part 0; later parts are started from OnComicFinished.
			_comicView.StartComic(_currentComic.GetResourcePaths()[0], _currentComic.bundled, false);
		}

		private void OnComicFinished(bool skipped)
		{
			// Spine controllers from the finished part are destroyed before the next part starts.
			CleanUp();

			// go to next part
			if ((_currentComicPart + 1) < _currentComic.parts)
			{
				_currentComicPart = _currentComicPart + 1;
				_comicView.StartComic(_currentComic.GetResourcePaths()[_currentComicPart], _currentComic.bundled, false);
			}
			else
			{
				gameObject.SetActive(true);
				_comicView.gameObject.SetActive(false);
			}
		}

		private void OnModalSelected(int index)
		{
			_modalView.gameObject.SetActive(true);
			gameObject.SetActive(false);
			// The canvas is re-enabled here because CleanUp disables it after every comic or
			// modal.
			_modalView.gameObject.GetComponent<Canvas>().enabled = true;

			var viewData = new List<ModalView.ModalDialogViewData>();
			var steps = _worldConfig.worlds[_currentWorld].modals[index].steps;
			for (int i = 0; i < steps.Count; i++)
			{
				var step = steps[i];
				// Each step's text key joins the world id, "_modal", the modal id and a one-based
				// step number, e.g. world "w1", modal id 2 and step index 0 give
				// "w1_modal2_step1". Character names come from "character_" plus the step's
				// character.
				viewData.Add(new ModalView.ModalDialogViewData
					{
						text = _locaService.GetText(_worldConfig.worlds[_currentWorld].id + "_modal" + _worldConfig.worlds[_currentWorld].modals[index].id + "_step" + (i + 1)),
						character = step.character,
						characterName = _locaService.GetText("character_" + step.character),
						expression = step.expression,
					});
			}

			_modalView.InitializeDialog(viewData);
			// Subscribed per modal and removed again in OnModalFinished, so the handler fires once
			// per play.
			_modalView.dialogFinishedAction += OnModalFinished;
		}

		private void OnModalFinished()
		{
			CleanUp();

			gameObject.SetActive(true);
			_modalView.gameObject.SetActive(false);
			_modalView.dialogFinishedAction -= OnModalFinished;
		}

		private void OnLanguageSelected(string language)
		{
			_locaService.SetLanguage(language, true);

			for (int i = 0; i < languageButtonGrid.transform.childCount; i++)
			{
				var button = languageButtonGrid.transform.GetChild(i).gameObject.GetComponent<Button>();
				var label = button.GetComponentInChildren<TMPro.TextMeshProUGUI>();
				var colors = button.colors;
				// Buttons are matched by label text, which CreateLanguageButtons sets to the
				// language code.
				if(label.text == language)
				{
					colors.normalColor = Color.green;	
				}
				else
				{
					colors.normalColor = Color.white;
				}
				button.colors = colors;
			}
		}

		private void CleanUp()
		{
			// Finds every ComicSpineAnimationController in the scene, not only those under the
			// comic view.
			var spineAnimationControllers = FindObjectsOfType<ComicSpineAnimationController>();
			foreach (var spine in spineAnimationControllers)
			{
				Destroy(spine.gameObject);
			}

			// Also runs after comics, so the modal canvas is hidden whichever content just ended.
			_modalView.Reset();
			_modalView.gameObject.GetComponent<Canvas>().enabled = false;
		}
	}
}
