using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Strange.Mediators;
using Entitas;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Headless
{
    /// <summary>
    /// Unity's part: it starts the app (its own start, or the headless views' start), supplies the
    /// prefabs and scenes the code loads as blank placeholders, runs frames, and passes input
    /// where Unity's input would reach the code. For the headless views it also creates the game
    /// view with the game scene's views when the app loads the game, and runs the frames the way
    /// the player loop drives TickService.
    /// </summary>
    public partial class Host
    {
        public const float FrameTime = 1f / 30f;
        private const float SlowUpdateInterval = 0.2f;
        private const int SettleFrames = 90;
        private const int MaxSettleFrames = 3600;

        private HeadlessAppView _appView;
        private IInjectionBinder _app;
        private HeadlessGameView _gameView;
        private IInjectionBinder _game;
        private float _slowUpdateDelay;
        private bool _gameRemoved;
        private bool _full;

        public IInjectionBinder app { get { return _app; } }

        /// <summary>
        /// The round's context: the headless game view's, or the one the game scene's view started.
        /// </summary>
        public IInjectionBinder game
        {
            get
            {
                if (!_full)
                {
                    return _game;
                }
                var view = UnityEngine.Object.FindObjectOfType<GameView>();
                return view == null ? null : ((CrossContext)view.context).injectionBinder;
            }
        }

        /// <summary>
        /// Creates the app view and calls Awake; the context starts itself. Then it lets the
        /// app settle.
        /// </summary>
        public void Start()
        {
            Resources.supply = Placeholders.Supply;
            CreateSceneServices();
            Alsanor.Utils.Timer.Start();
            _appView = new HeadlessAppView();
            _appView.Awake();
            _app = ((CrossContext)_appView.context).injectionBinder;
            _app.GetInstance<RemoveGameSignal>().AddListener(() => _gameRemoved = true);
            Frames(SettleFrames);
        }

        /// <summary>
        /// The app's own start instead of the headless one: LoadingHandler, then the "Main"
        /// scene's AppView and its AppContext, with the scene's services ticking through
        /// TickService. Screens open on their placeholder prefabs, and a world map loads its
        /// placeholder scene.
        /// </summary>
        public void StartFull()
        {
            _full = true;
            Resources.supply = Placeholders.Supply;
            SceneManager.sceneLoaded -= PlaceWorldMap;
            SceneManager.sceneLoaded += PlaceWorldMap;
            SceneManager.sceneUnloaded -= DropWorldMap;
            SceneManager.sceneUnloaded += DropWorldMap;
            MainScene.Load(FrameTime);
            _app = ((CrossContext)Context.firstContext).injectionBinder;
            Frames(SettleFrames * 3);
        }

        /// <summary>
        /// One action: "N" (frames), "press NAME [N]" (a screen's button), "event NAME" (the event
        /// a screen's button sends), "signal NAME [ARGS]" (the signal a screen's button sends),
        /// "start level N" (the level node on the map, counted from 1), "pregame TYPE" (a boost
        /// button on the start screen), "player ID [NAME]" (the phone's platform account signs in
        /// another player), "swap A B" (a drag on the board), "tap A", a press of the round's
        /// companion, boost, accept, cancel or info button, "background", "resume", "open URL",
        /// "wait SECONDS" or "quit"; in the story viewer's scene "click LABEL" (a button it built).
        /// </summary>
        public void Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int frames;
            if (int.TryParse(words[0], out frames))
            {
                Frames(frames);
                return;
            }
            if (_viewer != null && words[0] != "click" && words[0] != "press" && words[0] != "quit")
            {
                throw new ArgumentException("the story viewer takes N, click LABEL, press NAME [N] or quit");
            }
            switch (words[0])
            {
                case "event":
                    Need(words, 2, "event NAME");
                    // As a press's: the handler's exception is logged, and the start goes on.
                    Action<string> dispatch = _app.GetInstance<ManagedViewEventSignal>().Dispatch;
                    Call(dispatch.Method, dispatch.Target, words[1]);
                    break;
                case "start":
                    Need(words, 3, "start level N");
                    StartLevel(Number(words[2]));
                    break;
                case "press":
                    Need(words, 2, "press NAME [N]");
                    Press(words[1], words.Length > 2 ? Number(words[2]) : 1);
                    break;
                case "swap":
                    Need(words, 3, "swap A B");
                    Drag(Number(words[1]), Number(words[2]));
                    break;
                case "tap":
                    Need(words, 2, "tap A");
                    Tap(Number(words[1]));
                    break;
                case "signal":
                    Need(words, 2, "signal NAME [ARGS]");
                    DispatchSignal(words);
                    break;
                case "pregame":
                    Need(words, 2, "pregame TYPE");
                    PressPregameBoost(words[1]);
                    break;
                case "player":
                    // The phone's platform account changes to another player.
                    Need(words, 2, "player ID [NAME]");
                    ((UnityEngine.SocialPlatforms.LocalUser)UnityEngine.Social.localUser).SignIn(words[1], words.Length > 2 ? words[2] : words[1]);
                    break;
                case "background":
                    FrameLoop.Pause(true);
                    return;
                case "resume":
                    FrameLoop.Pause(false);
                    break;
                case "open":
                    Need(words, 2, "open URL");
                    OpenURL(words[1]);
                    break;
                case "wait":
                    Need(words, 2, "wait SECONDS");
                    Wait(Number(words[1]));
                    break;
                case "click":
                    Need(words, 2, "click LABEL");
                    Click(line.Substring(line.IndexOf(' ') + 1).Trim());
                    break;
                case "quit":
                    // As Unity quits: no frame runs after it.
                    Application.Quit();
                    return;
                default:
                    if (RunRoundAction(words))
                    {
                        break;
                    }
                    throw new ArgumentException("unknown action: " + line + " (N, press NAME [N], event NAME, signal NAME [ARGS], start level N, pregame TYPE, player ID [NAME], swap A B, tap A, companion, boost TYPE, accept, cancel, info, background, resume, open URL, wait SECONDS, quit)");
            }
            Settle();
        }

        /// <summary>
        /// Lets an action play out: some frames, then until the screens take input (no screen's
        /// or the loading screen's transition runs, as the screens' input check asks, a modal has
        /// faded in to its first step, and a world map shown is not flying its ship on to start
        /// the next level), and during a round until the round's objectives banner has gone and
        /// the board waits for input again, or a screen over the round waits for the player (or a
        /// round that ends never does).
        /// </summary>
        private void Settle()
        {
            Frames(SettleFrames);
            if (_viewer != null)
            {
                return;
            }
            var uiFlow = _app.GetInstance<IUIFlow>();
            var transitions = _app.GetInstance<IUITransitionState>();
            for (int i = 0; i < MaxSettleFrames; i++)
            {
                // The round's context is looked up once a frame: in the app's own start that is a
                // search of the scene.
                var round = game;
                if (!transitions.transitionsActive && !ModalFadingIn() && !MapLocked() && (round == null || (round.GetInstance<IGamePhases>().currentType == PhaseType.ReceivingInput && !uiFlow.screenStack.EndsWith("/ObjectivesBanner"))
                    || RoundCovered()))
                {
                    return;
                }
                Frames(1);
            }
        }

        /// <summary>
        /// Whether a modal's background still fades in: its dialog's items are there, none shown
        /// yet, and it takes no click before it shows the first.
        /// </summary>
        private static bool ModalFadingIn()
        {
            return UnityEngine.Object.FindObjectsOfType<ModalView>().Any(modal => modal.dialogContainer.transform.childCount > 0 && modal.dialogContainer.GetComponentsInChildren<ModalDialogItemView>().Length == 0);
        }

        /// <summary>
        /// Whether the world map on the top layer is set to start the next level once its ship
        /// has flown there, and takes no taps before.
        /// </summary>
        private bool MapLocked()
        {
            return _app.GetInstance<IUIState>().worldMap.autostartNextLevel && ShownLayouts().Any(layout => layout is WorldMapView);
        }

        /// <summary>
        /// Runs frames: the engine loop, then what TickService does in LateUpdate.
        /// </summary>
        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                FrameLoop.Step(FrameTime);
                if (_full || _viewer != null || FrameLoop.paused)
                {
                    continue;
                }
                Tick(_app, FrameTime);
                LoadOrDropGame();
                ShowRoundScreens();
            }
        }

        /// <summary>
        /// Dispatches the signal a screen's button sends, by its name without "Signal", with its
        /// values written as words (callbacks stay empty): the app's signal, or the round's where only
        /// the round binds it.
        /// </summary>
        private void DispatchSignal(string[] words)
        {
            string typeName = words[1].EndsWith("Signal") ? words[1] : words[1] + "Signal";
            Type type = typeof(IUser).Assembly.GetType("Alsanor.Futurama." + typeName) ?? typeof(IUser).Assembly.GetType("Alsanor.Solvovio." + typeName);
            if (type == null)
            {
                throw new ArgumentException("no signal " + typeName);
            }
            var binder = _app.GetBinding(type) == null && game != null && game.GetBinding(type) != null ? game : _app;
            object signal = binder.GetInstance(type);
            // Callbacks are what a screen passes along; typed actions pass ones that do nothing.
            Func<System.Reflection.ParameterInfo, bool> isCallback = p => typeof(Delegate).IsAssignableFrom(p.ParameterType);
            var dispatch = Array.Find(type.GetMethods(), m => m.Name == "Dispatch" && m.GetParameters().Count(p => !isCallback(p)) == words.Length - 2);
            if (dispatch == null)
            {
                throw new ArgumentException(typeName + " does not take " + (words.Length - 2) + " values");
            }
            var parameters = dispatch.GetParameters();
            var values = new object[parameters.Length];
            int word = 2;
            for (int i = 0; i < parameters.Length; i++)
            {
                Type valueType = parameters[i].ParameterType;
                if (isCallback(parameters[i]))
                {
                    values[i] = DoNothing(valueType);
                    continue;
                }
                values[i] = Value(typeName, valueType, words[word++]);
            }
            Call(dispatch, signal, values);
        }

        private void Tick(IInjectionBinder binder, float deltaTime)
        {
            var timeTicker = binder.GetInstance<ITimeTicker>();
            timeTicker.Update(deltaTime);
            binder.GetInstance<FrameUpdateSignal>().Dispatch();
            _slowUpdateDelay += deltaTime;
            if (_slowUpdateDelay > SlowUpdateInterval)
            {
                timeTicker.SlowUpdate(_slowUpdateDelay);
                binder.GetInstance<SlowUpdateSignal>().Dispatch(_slowUpdateDelay);
                _slowUpdateDelay = 0f;
            }
        }

        /// <summary>
        /// The game scene is there while the flow shows the game screen, and goes when the app
        /// removes the game. The screen has its container, as the app's root view would give it,
        /// bare, and mediated by the app: when the screen goes without the app removing the game
        /// (e.g. quitting the lost screen), the flow removes the container, whose mediator removes
        /// the game.
        /// </summary>
        private void LoadOrDropGame()
        {
            if (_gameRemoved)
            {
                _gameRemoved = false;
                DropGame();
            }
            var uiFlow = _app.GetInstance<IUIFlow>();
            bool gameShown = Array.IndexOf(uiFlow.screenStack.Split('/', '+'), HandleScreenFlow.GAME_SCREEN_ID) >= 0;
            var screen = uiFlow.screens[HandleScreenFlow.GAME_SCREEN_ID];
            if (gameShown && screen.view == null)
            {
                screen.view = new GameObject(HandleScreenFlow.GAME_SCREEN_ID).AddComponent<GameContainerView>();
                _app.GetInstance<MediateViewSignal>().Dispatch(screen.view);
            }
            if (gameShown && _gameView == null)
            {
                LoadGame();
            }
        }

        /// <summary>
        /// The object the main scene holds that the game's views look up: the "Services" object
        /// with its PrefabService, and the service components the headless mode binds as the app's
        /// own start does (BindServices.BindCommonServices). Their storage is where the loading
        /// scene puts it.
        /// </summary>
        private static void CreateSceneServices()
        {
            Alsanor.Utils.StoragePaths.Init();
            var services = new GameObject("Services");
            services.tag = "Services";
            services.AddComponent<PrefabService>();
            services.AddComponent<SocialIdentityService>();
            services.AddComponent<AchievementsService>();
            services.AddComponent<ImageCachingService>();
            services.AddComponent<VideoAdsService>();
            services.AddComponent<TwitcherFeedDataService>();
            services.AddComponent<ScreenOrientationService>();
            services.AddComponent<LifeCycleService>();
            services.AddComponent<InterstitialsService>();
            services.AddComponent<CommandBucketService>();
            services.AddComponent<SbsCoreService>();
        }

        /// <summary>
        /// What the screen would show: the screen, lives and currency, and in a round the board
        /// by layer, score, moves left and objectives.
        /// </summary>
        public string Describe()
        {
            if (_viewer != null)
            {
                return DescribeNarrative();
            }
            var text = new StringBuilder();
            var user = _app.GetInstance<IUser>();
            // Below the most lives, the time until the next one comes back.
            string lives = user.lives < _app.GetInstance<ILives>().maxLives ? user.lives + " (next in " + (user.nextLifeAt - Alsanor.ThreadSafe.Time.EpochTime()) + " s)" : user.lives.ToString();
            text.AppendFormat("screen: {0} | lives: {1} | currency: {2} | stars in world 0: {3} | twitches: {4}", _app.GetInstance<IUIFlow>().screenStack, lives, user.currency, Stars(user), string.Join(" ", _app.GetInstance<ITwitcherUserFeed>().items.ConvertAll(i => i.id)));
            text.AppendLine();
            text.Append(FrameLoop.paused ? "in the background" + Environment.NewLine : string.Empty);
            DescribeScreen(text);
            DescribeWorldMap(text);
            DescribeMetaMap(text);
            DescribePregameRow(text);
            if (game != null)
            {
                DescribeRound(text);
            }
            return text.ToString().TrimEnd();
        }

        /// <summary>
        /// The stars of world 0's levels, and of each later world the user has played.
        /// </summary>
        private static string Stars(IUser user)
        {
            string stars = string.Join(" ", user.GetStarsForWorld(0));
            for (int world = 1; world <= user.highestWorldIndex; world++)
            {
                stars += " | world " + world + ": " + string.Join(" ", user.GetStarsForWorld(world));
            }
            return stars;
        }

        private void DescribeRound(StringBuilder text)
        {
            var context = game;
            var level = context.GetInstance<ILevel>();
            var round = context.GetInstance<IRound>();
            var score = context.GetInstance<IScore>();
            text.AppendFormat("level: {0} | score: {1} | moves left: {2} of {3}", level.name, score.amount, round.maxMoves - round.moves, round.maxMoves);
            text.AppendLine();
            var objectives = context.GetInstance<IObjectives>().GetProgress();
            text.AppendFormat("objectives: {0}/{1}", objectives.amountCollected, objectives.amountRequired);
            var hint = context.GetInstance<IHint>();
            if (hint.suggestedMoves != null && hint.suggestedMoves.Count > 0)
            {
                // The move the game would hint at.
                var move = hint.suggestedMoves[Math.Max(0, Math.Min(hint.currentHintedMoveIndex, hint.suggestedMoves.Count - 1))].move;
                text.AppendFormat(" | hint: swap {0} {1}", move.origin, move.target);
            }
            text.AppendLine();
            var companion = context.GetInstance<ICompanion>();
            var user = _app.GetInstance<IUser>();
            text.AppendFormat("companion: {0} {1}% | boosts: {2}", companion.state, (int)Math.Round(companion.chargeLevel * 100), string.Join(" ", Placeholders.RoundBoosts.Select(t => t + " " + user.GetBoostData(t).amount)));
            text.AppendLine();
            var players = context.GetInstance<IBossBattle>().players;
            if (level.hasBoss && players != null)
            {
                // What the boss battle HUD is given (UpdateBossBattleUI): each side's health as its
                // bar fills, and whose turn it is.
                Func<PlayerTypeId, int> health = side => (int)Math.Round(Mathf.Clamp01(1 - (float)players[side].damage / players[side].hitpoints) * 100);
                text.AppendFormat("boss battle: your health {0}% | the boss's health {1}% | turn: {2}", health(PlayerTypeId.User), health(PlayerTypeId.Boss), round.currentPlayerType);
                text.AppendLine();
            }
            var tutorial = context.GetInstance<ITutorial>();
            if (tutorial.isActive && tutorial.hasSteps && tutorial.GetCurrentStep() != null)
            {
                var step = tutorial.GetCurrentStep();
                // The text its bubble shows; the screenless mode's texts are empty, so there its key.
                string shown = _app.GetInstance<ILocalizationService>().GetText(step.text);
                text.AppendFormat("tutorial step {0}: {1}: {2}", tutorial.stepIndex + 1, step.speaker, shown.Length > 0 ? shown : step.text);
                text.AppendLine();
            }
            var endMessage = UnityEngine.Object.FindObjectOfType<FirstSessionText>();
            if (endMessage != null && !string.IsNullOrEmpty(endMessage.label.text))
            {
                text.AppendLine("first session's end message: " + endMessage.label.text);
            }
            var board = context.GetInstance<IBoard>();
            foreach (var layer in new[] { LayerId.Items, LayerId.Covers, LayerId.Fields, LayerId.Tutorial })
            {
                var rows = new List<string>();
                bool empty = true;
                for (int y = 0; y < board.height; y++)
                {
                    var row = new StringBuilder("  ");
                    for (int x = 0; x < board.width; x++)
                    {
                        string cell = Cell(board, board.GetItemAt(layer, y * board.width + x));
                        empty &= cell == " . ";
                        row.Append(cell).Append(' ');
                    }
                    rows.Add(row.ToString().TrimEnd());
                }
                if (!empty)
                {
                    text.AppendLine(layer + ":");
                    rows.ForEach(r => text.AppendLine(r));
                }
            }
        }

        /// <summary>
        /// A cell as three letters: the item type's first two letters and its colour number, or
        /// " . " for an empty slot.
        /// </summary>
        private static string Cell(IBoard board, Entity entity)
        {
            if (entity == null || board.IsNullEntity(entity) || !entity.HasComponent(CId.ItemType))
            {
                return " . ";
            }
            var type = entity.GetComponent<ItemType>(CId.ItemType).id;
            if (type == ItemTypeId.None)
            {
                return " . ";
            }
            string color = entity.HasComponent(CId.ItemColor) ? entity.GetComponent<ItemColor>(CId.ItemColor).id.ToString().Replace("Color", "") : " ";
            return type.ToString().Substring(0, 2) + (color.Length == 1 ? color : " ");
        }

        private static void Need(string[] words, int count, string form)
        {
            if (words.Length < count)
            {
                throw new ArgumentException("usage: " + form);
            }
        }

        private static int Number(string word)
        {
            int value;
            if (!int.TryParse(word, out value))
            {
                throw new ArgumentException("not a number: " + word);
            }
            return value;
        }
    }
}
