using System;
using System.Linq;
using System.Text;
using Alsanor.Futurama;
using UnityEngine;
using UnityEngine.UI;

namespace Headless
{
    /// <summary>
    /// The story viewer's part of the host: its standalone scene instead of the app (the objects
    /// the scene holds), a click of one of the buttons it builds, and what it shows.
    /// </summary>
    public partial class Host
    {
        private StandaloneNarrativeViewer _viewer;
        private GameObject[] _grids;

        /// <summary>
        /// The story viewer's standalone scene instead of the app; it builds its buttons at Start.
        /// </summary>
        public void StartNarrative()
        {
            Resources.supply = Placeholders.Supply;
            Alsanor.Utils.StoragePaths.Init();
            _viewer = BuildNarrativeScene();
            _grids = new[] { _viewer.worldButtonGrid, _viewer.comicButtonGrid, _viewer.modalButtonGrid, _viewer.languageButtonGrid };
            Frames(SettleFrames);
        }

        /// <summary>
        /// The objects of the story viewer's scene: the "Services" object with the services the
        /// viewer and its views find, the ComicView, the ModalView (with the canvas the viewer
        /// switches) and the viewer, whose button prefab is a Button with a label below it. Built
        /// inactive, so every Awake runs once all components exist, as a scene loads.
        /// </summary>
        private static StandaloneNarrativeViewer BuildNarrativeScene()
        {
            var services = new GameObject("Services");
            services.tag = "Services";
            services.SetActive(false);
            Placeholders.Add<PrefabService>(services);
            Placeholders.Add<LocalizationService>(services);
            Placeholders.Add<AudioService>(services);
            Placeholders.Add<CDNService>(services);
            Placeholders.Add<AssetService>(services);
            services.SetActive(true);

            var scene = new GameObject("Narrative");
            scene.SetActive(false);
            Placeholders.Add<ComicView>(Placeholders.Child(scene, "ComicView"));
            Placeholders.Add<ModalView>(Placeholders.Child(scene, "ModalView")).gameObject.AddComponent<Canvas>();
            var viewer = Placeholders.Add<StandaloneNarrativeViewer>(Placeholders.Child(scene, "Viewer"));
            viewer.buttonPrefab.AddComponent<Button>();
            Placeholders.Child(viewer.buttonPrefab, "label").AddComponent<TMPro.TextMeshProUGUI>();
            scene.SetActive(true);
            return viewer;
        }

        /// <summary>
        /// A click of the viewer's button with that label ("0", "comic 01", "modal 01", "en").
        /// </summary>
        private void Click(string label)
        {
            var button = _grids.SelectMany(grid => grid.GetComponentsInChildren<Button>())
                .FirstOrDefault(b => b.GetComponentInChildren<TMPro.TextMeshProUGUI>().text == label);
            if (button == null)
            {
                throw new ArgumentException("no button " + label + " is shown");
            }
            Call(typeof(UnityEngine.Events.UnityEvent).GetMethod("Invoke"), button.onClick);
        }

        /// <summary>
        /// What shows (the viewer, the modal or the comic), the labels of each grid's buttons while
        /// the viewer shows, and the texts of the modal or comic it shows.
        /// </summary>
        private string DescribeNarrative()
        {
            var text = new StringBuilder();
            text.AppendLine("screen: " + string.Join(" ", new Component[] { _viewer }.Concat(ShownLayouts()).Where(view => view.gameObject.activeInHierarchy).Select(view => view.name)));
            foreach (var grid in _grids.Where(grid => grid.activeInHierarchy))
            {
                // The selected world's and language's buttons are coloured green: marked "*".
                text.AppendLine(grid.name + ": " + string.Join(" | ", grid.GetComponentsInChildren<Button>().Select(b => b.GetComponentInChildren<TMPro.TextMeshProUGUI>().text + (b.colors.normalColor == Color.green ? "*" : ""))));
            }
            DescribeScreen(text);
            return text.ToString().TrimEnd();
        }
    }
}
