using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Headless
{
    /// <summary>
    /// The world map's part of the host. The world's content scene, which the world map view
    /// loads by the world's id, is a blank placeholder: its root holds the touch controller, the
    /// setup and the level nodes container with a node for each level of the world's index, laid
    /// out down the screen, and the containers the setup places the ship and the camera in. A
    /// level node is started as a player does: the map is dragged until the ship is at the node,
    /// as far as the map lets it go, and the node is tapped.
    /// </summary>
    public partial class Host
    {
        private const float DragStep = 20f;

        private static readonly Dictionary<string, GameObject[]> _worldScenes = new Dictionary<string, GameObject[]>();

        private void StartLevel(int number)
        {
            if (!_full)
            {
                // The headless views show no map: the node sends its signal.
                _app.GetInstance<StartLevelSignal>().Dispatch(number - 1);
                return;
            }
            var nodes = SceneView<LevelNodesContainer>("no world map is shown");
            if (number < 1 || number > nodes.nodes.Count)
            {
                throw new ArgumentException("the world map has level nodes 1 to " + nodes.nodes.Count);
            }
            var map = nodes.GetComponent<WorldMapTouchController>();
            float target = map.positionForLevel[number - 1];
            for (int i = 0; i < map.positionForLevel.Length && Math.Abs(map.position - target) > 0.001f; i++)
            {
                float before = map.position;
                var drag = new PointerEventData(EventSystem.current) { delta = new Vector2(0f, map.position < target ? -DragStep : DragStep) };
                ExecuteEvents.Execute<IBeginDragHandler>(map.gameObject, drag, (h, d) => h.OnBeginDrag((PointerEventData)d));
                ExecuteEvents.Execute<IDragHandler>(map.gameObject, drag, (h, d) => h.OnDrag((PointerEventData)d));
                Frames(1);
                ExecuteEvents.Execute<IEndDragHandler>(map.gameObject, drag, (h, d) => h.OnEndDrag((PointerEventData)d));
                Frames(SettleFrames);
                if (Math.Abs(map.position - before) < 0.0001f)
                {
                    break;
                }
            }
            // The identity projection of the engine stand-in puts a point at half the screen
            // times (1 + its coordinate).
            var node = nodes.nodes[number - 1].transform.position;
            var tap = new PointerEventData(EventSystem.current) { position = new Vector2(Screen.width / 2f * (node.x + 1f), Screen.height / 2f * (node.y + 1f)) };
            ExecuteEvents.Execute<IPointerClickHandler>(map.gameObject, tap, (h, d) => h.OnPointerClick((PointerEventData)d));
        }

        /// <summary>
        /// The node the ship is at, while a world map is shown.
        /// </summary>
        private static void DescribeWorldMap(System.Text.StringBuilder text)
        {
            var map = UnityEngine.Object.FindObjectOfType<WorldMapTouchController>();
            if (map != null)
            {
                int node = Array.FindIndex(map.positionForLevel, position => Math.Abs(map.position - position) < 0.001f);
                text.AppendLine("world map: " + (node < 0 ? "ship between nodes" : "ship at node " + (node + 1)) + " of " + map.positionForLevel.Length);
            }
        }

        /// <summary>
        /// The placeholder content of a world's scene, placed when the scene loads (the scene's
        /// name is the world's id) and dropped when it unloads.
        /// </summary>
        private static void PlaceWorldMap(Scene scene, LoadSceneMode mode)
        {
            var app = Context.firstContext == null ? null : ((CrossContext)Context.firstContext).injectionBinder;
            if (app == null || !app.GetInstance<IWorldConfig>().worlds.Any(world => world.id == scene.name))
            {
                return;
            }
            var levels = app.GetInstance<ILevelDataProvider>().GetLevelIndexTable(scene.name);
            var root = new GameObject(scene.name + "_root");
            root.SetActive(false);
            var nodes = Placeholders.Add<LevelNodesContainer>(root);
            nodes.nodes = new List<WorldMapNode>();
            for (int i = 0; i < levels.Count; i++)
            {
                var node = Placeholders.Place<WorldMapNode>("node" + i, root);
                node.transform.localPosition = new Vector3(0f, 0.9f - 1.8f * i / levels.Count, 0f);
                node.topLeft.transform.localPosition = new Vector3(-0.05f, 0.02f, 0f);
                node.bottomRight.transform.localPosition = new Vector3(0.05f, -0.02f, 0f);
                nodes.nodes.Add(node);
            }
            var map = Placeholders.Add<WorldMapTouchController>(root);
            map.currentWorld = scene.name;
            map.pathLength = 100f;
            map.positionForLevel = new float[levels.Count];
            for (int i = 0; i < levels.Count; i++)
            {
                map.positionForLevel[i] = (i + 1f) / (levels.Count + 1f);
            }
            var setup = Placeholders.Add<WorldMapSetup>(root);
            setup.cameraPrefab.tag = "MainCamera";
            Placeholders.Add<WorldMapBending>(root);
            var animation = new GameObject(scene.name + "_animation");
            animation.AddComponent<Animation>();
            _worldScenes[scene.name] = new[] { root, animation, new GameObject(WorldMapSetup.MODEL_SHIP_CONTAINER_NAME), new GameObject(WorldMapSetup.MODEL_CAMERA_CONTAINER_NAME) };
            root.SetActive(true);
        }

        private static void DropWorldMap(Scene scene)
        {
            GameObject[] objects;
            if (_worldScenes.TryGetValue(scene.name, out objects))
            {
                _worldScenes.Remove(scene.name);
                Array.ForEach(objects, UnityEngine.Object.Destroy);
            }
        }
    }
}
