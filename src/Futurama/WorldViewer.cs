/*
 * Scene viewer for one world's content: its comics, modal dialogs, world map and companion
 * animations. Start finds the scene objects, reads the worlds config from Resources, builds the
 * comic and modal buttons and the companion, then shows the menu. World map setup is delayed by
 * one second. Each button hides the menu and opens one view. ShowMenu is the shared reset that
 * hides every view and brings the menu back. Comics come in parts: when a comic whose name
 * contains "_1" finishes, the matching "_2" plays next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Alsanor.Foundation.Json;
using UnityEngine.UI;
using TMPro;
using Alsanor.Futurama;
using Event = Spine.Event;


namespace Alsanor.Futurama

{
	public class WorldViewer: MonoBehaviour
	{		
		/// <summary>
		/// Resources path without an extension; the text asset it loads is parsed into
		/// _worldConfig.
		/// </summary>
		private const string WORLDCONFIG_PATH = "Configuration/worlds";
		
		private ComicView _comicView;
		private ModalView _modalView;
		private GameObject _worldmapRoot;
		private GameObject _currentComic;
		
		/// <summary>
		/// Index into _worldConfig.worlds. It selects the modals and sets the headline, so it must
		/// be a valid index for the config.
		/// </summary>
		public int _worldIndex;
		public Text _headlineTextfield;
		public GameObject _comicsContainer;

		public GameObject _UI_menu;
		public GameObject _UI_menu_comic_buttons;
		public GameObject _UI_menu_modal_container;
		public GameObject _companionView;
		public GameObject _UI_back_btn;
		
		public GameObject _buttonPrefab;
		
		public GameObject companion;
		
		private LocalizationService _locaService;
		private IWorldConfig _worldConfig;

		private SkeletonAnimation _companion;
		private TextMeshProUGUI _companionStateText;
		private GameObject _levelBackground;

		/// <summary>
		/// SetupComicButtons runs before SetupCompanion, so the comic skeletons are already
		/// inactive when SetupCompanion falls back to FindObjectOfType, which only finds active
		/// objects. ShowMenu(false) leaves the world map root active at start.
		/// </summary>
		void Start () 
		{
			_comicView = FindObjectOfType<ComicView>();
			_modalView = FindObjectOfType<ModalView>();	
			_worldmapRoot = FindObjectOfType<WorldMapTouchController>().gameObject;
			_levelBackground = GameObject.Find("level_background");

			_comicView.gameObject.SetActive(false);
			_comicView.onComicFinished += OnComicFinished;
			_comicView.onNextStep += OnComicNextStep;

			_modalView.gameObject.SetActive(false);

			TextAsset worldsConfig = Resources.Load(WORLDCONFIG_PATH) as TextAsset;
			JSONNode worldsJSON = JSON.Deserialize(worldsConfig.text);
			
			_locaService = FindObjectOfType<LocalizationService>();
			_worldConfig = new WorldConfig();
			_worldConfig.Update(worldsJSON);
			
			// Two-digit format, so index 3 shows "World 03".
			_headlineTextfield.text = string.Format("World {0}", _worldIndex.ToString("00"));

			// Called by name after one second. Until it finishes, _worldmapSetupComplete stays
			// false and OnWorldmapButton ignores clicks.
			Invoke("SetupWorldmap", 1f);
			SetupComicButtons();
			SetupModalButtons();
			SetupCompanion();

			ShowMenu(false);
		}

		private bool _worldmapSetupComplete;
		
		void SetupWorldmap()
		{
			// Labels each node by its child order, starting at 1, so the third child shows "3".
			// Every node's release date icon is hidden.
			GameObject nodes = _worldmapRoot.transform.FindChild("Nodes").gameObject;

			LevelNodesContainer container = FindObjectOfType<LevelNodesContainer>();
			container.cullNodesAhead = -1;
			
			Debug.Log("Found Nodes: " + nodes.transform.childCount);
			for (int i = 0; i < nodes.transform.childCount; i++)
			{
				GameObject node = nodes.transform.GetChild(i).gameObject;
				WorldMapNode mapnode = node.GetComponent<WorldMapNode>();
				mapnode.textMesh.text = (i + 1).ToString();
				mapnode.releaseDateIcon.SetActive(false);
			}

			_worldmapSetupComplete = true;
		}
		

		/// <summary>
		/// Uses the companion field's SkeletonAnimation when set; otherwise it takes the first
		/// active SkeletonAnimation in the scene. Then it hides that skeleton and finds the label
		/// that shows the animation name.
		/// </summary>
		void SetupCompanion()
		{
			
			if (companion != null)
			{
				_companion = companion.GetComponent<SkeletonAnimation>();
			}
			else
			{
				_companion = FindObjectOfType<SkeletonAnimation>();
			}
			
			_companion.gameObject.SetActive(false);
			_companionStateText = _companionView.GetComponentInChildren<TextMeshProUGUI>();

			Debug.Log("Found Comanion: "+_companion.gameObject.name);
		}

		/// <summary>
		/// Removes existing buttons, then adds one button per modal of the current world.
		/// </summary>
		void SetupModalButtons()
		{
			for (int i = 0; i < _UI_menu_modal_container.transform.childCount; i++)
			{
				Destroy(_UI_menu_modal_container.transform.GetChild(i).gameObject);
			}
			
			for (int i = 0; i < _worldConfig.worlds[_worldIndex].modals.Count; i++)
			{
				// Copied per iteration so that each listener captures its own index; capturing i
				// would give every button the loop's final value.
				int index = i;
				GameObject obj = Instantiate(_buttonPrefab.gameObject) as GameObject;
				obj.SetActive(true);
				obj.transform.SetParent(_UI_menu_modal_container.transform);
				// Resets position and scale after reparenting, so each button sits at the
				// container's origin at unit scale.
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;

				
				Button btn = obj.GetComponent<Button>();
				btn.onClick.AddListener(()=> OnModalSelected(index));
				
				TextMeshProUGUI txtMesh = obj.GetComponentInChildren<TextMeshProUGUI>();
				// Labels are one-based and two digits, so the first modal reads "modal 01".
				txtMesh.text = "modal " + (i + 1).ToString("00");
			}
		}

		/// <summary>
		/// Builds one dialog entry per step. The text key combines the world id, the modal id and
		/// the one-based step, so world "w1", modal 2, step 1 looks up "w1_modal2_step1". The
		/// character name is looked up as "character_" plus the step's character.
		/// </summary>
		void OnModalSelected(int index)
		{
			HideMenu();
			_modalView.gameObject.SetActive(true);
			_modalView.gameObject.GetComponent<Canvas>().enabled = true;
			
			List<ModalView.ModalDialogViewData> dialogs = new List<ModalView.ModalDialogViewData>();
			IList<Modal.Step> steps = _worldConfig.worlds[_worldIndex].modals[index].steps;
			for (int i = 0; i < steps.Count; i++)
			{
				var step = steps[i];
				dialogs.Add
				(
					new ModalView.ModalDialogViewData()
					{
						text = _locaService.GetText(string.Format("{0}_modal{1}_step{2}", 
								_worldConfig.worlds[_worldIndex].id, 
								_worldConfig.worlds[_worldIndex].modals[index].id,
								i+1)),
						character = step.character,
						characterName = _locaService.GetText("character_" + step.character),
						expression = step.expression
					}
				);
			}
			
			_modalView.InitializeDialog(dialogs);
			// Subscribed on each selection and removed in OnModalFinished, so the handler runs
			// once per finished dialog.
			_modalView.dialogFinishedAction += OnModalFinished;			
		}

		void OnModalFinished()
		{
			_modalView.Reset();
		 
			_modalView.gameObject.SetActive(false);
			_modalView.dialogFinishedAction -= OnModalFinished;
			ShowMenu();
		}
		

		/// <summary>
		/// Adds a button for each comic skeleton whose name lacks "_2", labelled with the text
		/// before the first underscore, so "intro_1" shows "intro". Every comic, including second
		/// parts, is then deactivated until it is selected.
		/// </summary>
		void SetupComicButtons()
		{
			SkeletonAnimation[] comics = _comicsContainer.GetComponentsInChildren<SkeletonAnimation>();

			string name = string.Empty;

			foreach (var comicObj in comics)
			{
				name = comicObj.gameObject.name;
				if (!name.Contains("_2"))
				{
					GameObject obj = Instantiate(_buttonPrefab) as GameObject;
					obj.transform.SetParent(_UI_menu_comic_buttons.transform, false);
					TextMeshProUGUI txtMesh = obj.GetComponentInChildren<TextMeshProUGUI>();
					txtMesh.text = name.Split('_')[0];
					
					obj.SetActive(true);					
					
					// Local copy per iteration, so each button's listener opens its own comic.
					var comicName = comicObj.gameObject.name;
					Button btn = obj.GetComponent<Button>();
					btn.onClick.AddListener(()=> OnComicSelected(comicName));
				}
				
				comicObj.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Looks up a direct child of the comics container by name, activates it and hands it to
		/// the comic view. It also shows the back button and hides the level background.
		/// </summary>
		void OnComicSelected(string comicName)
		{
			HideMenu();
			
			GameObject comicObj = _comicsContainer.transform.FindChild(comicName).gameObject;
			_currentComicController = comicObj.GetComponent<SkeletonAnimation>(); 
			_currentComic = comicObj.gameObject;
			comicObj.gameObject.SetActive(true);
			
			_comicView.gameObject.SetActive(true);
			_comicView.CleanupNavigation(true);
			_comicView.OnComicGameObjectLoaded(comicObj.gameObject);
			_UI_back_btn.SetActive(true);
			_levelBackground.SetActive(false);
		}

		/// <summary>
		/// A finished first part plays its second part: "intro_1" leads to "intro_2". Any other
		/// comic returns to the menu.
		/// </summary>
		void OnComicFinished(bool skipped)
		{
			_comicView.CleanupNavigation(true);
			_currentComic.SetActive(false);

			if (_currentComic.gameObject.name.Contains("_1"))
			{
				OnComicSelected(_currentComic.gameObject.name.Split('_')[0]+"_2");
			}
			else
			{
				ShowMenu();
			}
		}

		/// <summary>
		/// Ignores both arguments and advances the comic view by one step.
		/// </summary>
		void OnComicNextStep(float arg1, int arg2)
		{
			_comicView.StartNextStep();
		}

		/// <summary>
		/// Shows the map and initializes it with the default ship. When the touch controller's
		/// position is at or below 0.09, the ship is animated to level 0.
		/// </summary>
		public void OnWorldmapButton()
		{
			if (!_worldmapSetupComplete)
			{
				return;
			}
			
			HideMenu();
			_levelBackground.SetActive(false);
			_UI_back_btn.SetActive(true);
			_worldmapRoot.SetActive(true);
			
			WorldMapSetup setup = FindObjectOfType<WorldMapSetup>();
			setup.Init(setup.defaultShip);
			
			WorldMapTouchController tController = _worldmapRoot.GetComponent<WorldMapTouchController>();
			
			if (tController.position <= 0.09)
			{
				tController.AnimateShipToTargetLevel(0, null);	
			}
		}

		private SkeletonAnimation _currentComicController;
		
		/// <summary>
		/// The index is reset to 0 and CompanionNext then advances it, so with three animations the
		/// first one shown is index 1; with a single animation it stays at 0.
		/// </summary>
		public void OnCompanionButton()
		{
			HideMenu();
			_UI_back_btn.SetActive(true);
			_companionAnimationIndex = 0;
			_companionView.SetActive(true);
			_companion.gameObject.SetActive(true);
			CompanionNext();
		}

		private int _companionAnimationIndex = 0;
		
		/// <summary>
		/// Steps forward and wraps around: with 3 animations, index 2 goes back to 0. The chosen
		/// animation loops on track 0, and its name is shown.
		/// </summary>
		public void CompanionNext()
		{
			ExposedList<Spine.Animation> animations = _companion.skeleton.Data.Animations;
			if (_companionAnimationIndex+1 < animations.Count)
				_companionAnimationIndex++;
			else
				_companionAnimationIndex = 0;
			
			_companion.state.SetAnimation(0, animations.Items[_companionAnimationIndex], true);
			_companionStateText.text = animations.Items[_companionAnimationIndex].Name;
		}
		
		/// <summary>
		/// Steps back and wraps around: index 0 goes to the last animation, Count - 1.
		/// </summary>
		public void CompanionPrev()
		{
			ExposedList<Spine.Animation> animations = _companion.skeleton.Data.Animations;
			if (_companionAnimationIndex > 0)
				_companionAnimationIndex--;
			else
				_companionAnimationIndex = animations.Count - 1;
			
			_companion.state.SetAnimation(0, animations.Items[_companionAnimationIndex], true);
			_companionStateText.text = animations.Items[_companionAnimationIndex].Name;
		}

		public void OnBackButton()
		{
			ShowMenu();
		}
		
		void HideMenu()
		{
			_UI_menu.SetActive(false);
		}

		/// <summary>
		/// Hides the back button, the current comic, the companion, the comic view and the modal
		/// view, and shows the level background. The world map is hidden too unless hideWorldmap is
		/// false, as it is in Start.
		/// </summary>
		void ShowMenu(bool hideWorldmap = true)
		{
			_UI_menu.SetActive(true);
			_UI_back_btn.SetActive(false);
			
			// Null until the first comic is selected, so this check skips the deactivation before
			// then.
			if(_currentComic)
				_currentComic.SetActive(false);
			
			_companion.gameObject.SetActive(false);
			_companionView.SetActive(false);
			_comicView.gameObject.SetActive(false);
			_modalView.gameObject.SetActive(false);
			
			_levelBackground.SetActive(true);

			if (hideWorldmap)
				_worldmapRoot.SetActive(false);
		}
	}
}
