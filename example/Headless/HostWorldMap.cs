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
    /// out down the screen, and the containers the setup places the ship and the camera in.
    /// </summary>
    public partial class Host
    {
        private const float DragStep = 20f;
        private const int MaxDragSteps = 60;

        private static readonly Dictionary<string, GameObject[]> _worldScenes = new Dictionary<string, GameObject[]>();

        /// <summary>
        /// The node of level N (the global number the node shows, counted from 1): the map is
        /// dragged towards it, on to the next or the previous world where the level lies in
        /// another, as far as the map lets the ship go, and the node under the ship is tapped. The
        /// action ends on the level's start screen, which the flow shows before every level but the
        /// first session's; its Play starts the round.
        /// </summary>
        private void StartLevel(int number)
        {
            if (number < 1)
            {
                throw new ArgumentException("levels are counted from 1");
            }
            var level = LevelDataProvider.CalculateWorldLevelPair(number);
            var levels = _app.GetInstance<ILevelDataProvider>();
            if (!_full)
            {
                // The headless views show no map: the node's world is loaded as the map's last
                // node leads there, and the node sends its signal.
                if (level.world != levels.currentWorldIndex)
                {
                    _app.GetInstance<SetWorldAndLoadAsyncSignal>().Dispatch(level.world, SetWorldAndLoadAsync.Context.None);
                    Frames(SettleFrames);
                }
                _app.GetInstance<StartLevelSignal>().Dispatch(level.level);
                return;
            }
            for (int i = 0; i < MaxDragSteps; i++)
            {
                var map = SceneView<WorldMapTouchController>("no world map is shown");
                int world = levels.currentWorldIndex;
                if (level.world == world && level.level >= map.positionForLevel.Length)
                {
                    throw new ArgumentException("the world map shows levels " + LevelDataProvider.CalculateGlobalLevelIndex(world, 0) + " to " + LevelDataProvider.CalculateGlobalLevelIndex(world, map.positionForLevel.Length - 1));
                }
                if (map.draggingLocked)
                {
                    // The ship is on a flight of the map's own; it takes drags once it lands.
                    Frames(SettleFrames);
                    continue;
                }
                float target = level.world == world ? map.positionForLevel[level.level] : level.world > world ? map.endPosition : map.startPosition;
                if (level.world == world && Math.Abs(map.position - target) < 0.001f)
                {
                    break;
                }
                float before = map.position;
                var drag = new PointerEventData(EventSystem.current) { delta = new Vector2(0f, map.position < target ? -DragStep : DragStep) };
                ExecuteEvents.Execute<IBeginDragHandler>(map.gameObject, drag, (h, d) => h.OnBeginDrag((PointerEventData)d));
                // A drag over two frames, as a finger moves: the map picks the node it leads to
                // from where the first frame took the ship.
                for (int frame = 0; frame < 2; frame++)
                {
                    ExecuteEvents.Execute<IDragHandler>(map.gameObject, drag, (h, d) => h.OnDrag((PointerEventData)d));
                    Frames(1);
                }
                ExecuteEvents.Execute<IEndDragHandler>(map.gameObject, drag, (h, d) => h.OnEndDrag((PointerEventData)d));
                Frames(SettleFrames);
                if (Math.Abs(map.position - before) < 0.0001f && levels.currentWorldIndex == world)
                {
                    break;
                }
            }
            if (level.world != levels.currentWorldIndex)
            {
                // The map went no further: the level's world is not open to the player.
                return;
            }
            // The identity projection of the engine stand-in puts a point at half the screen
            // times (1 + its coordinate).
            var node = SceneView<LevelNodesContainer>("no world map is shown").nodes[level.level].transform.position;
            var tap = new PointerEventData(EventSystem.current) { position = new Vector2(Screen.width / 2f * (node.x + 1f), Screen.height / 2f * (node.y + 1f)) };
            ExecuteEvents.Execute<IPointerClickHandler>(SceneView<WorldMapTouchController>("no world map is shown").gameObject, tap, (h, d) => h.OnPointerClick((PointerEventData)d));
        }

        /// <summary>
        /// The world shown, its levels and the level the ship is at, while a world map is shown.
        /// </summary>
        private void DescribeWorldMap(System.Text.StringBuilder text)
        {
            var map = UnityEngine.Object.FindObjectOfType<WorldMapTouchController>();
            if (map != null)
            {
                int world = _app.GetInstance<ILevelDataProvider>().currentWorldIndex;
                int first = LevelDataProvider.CalculateGlobalLevelIndex(world, 0);
                int node = Array.FindIndex(map.positionForLevel, position => Math.Abs(map.position - position) < 0.001f);
                text.AppendLine(string.Format("world map: world {0}, levels {1} to {2}, ship {3}", world, first, first + map.positionForLevel.Length - 1, node < 0 ? "between levels" : "at level " + (first + node)));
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
                var part = new GameObject("node" + i);
                part.transform.SetParent(root.transform, false);
                var node = Placeholders.Add<WorldMapNode>(part);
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
            // The camera follows the ship from a distance, as the scene's does; a ship at the
            // camera would stop every drag once the ship has gone past the map's limit.
            var camera = new GameObject(WorldMapSetup.MODEL_CAMERA_CONTAINER_NAME);
            camera.transform.position = new Vector3(0f, 0f, -10f);
            _worldScenes[scene.name] = new[] { root, animation, new GameObject(WorldMapSetup.MODEL_SHIP_CONTAINER_NAME), camera };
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
