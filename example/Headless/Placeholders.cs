using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using UnityEngine;

namespace Headless
{
    /// <summary>
    /// Unity's part for the prefabs the code loads: the art is not here, so each is a blank
    /// placeholder built from the view class it holds, found by Resources.Load. A screen's prefab
    /// ("Prefabs/UI/AddCurrency") is a ManagedView whose layout holds the view class the prefab is
    /// named after (AddCurrencyView); a view that is no layout stands in the prefab itself. Each
    /// serialized field of an engine type points at a blank child that carries it, filled the same
    /// way, and arrays get the entries the views' code indexes. A prefab also holds the parts that
    /// Holds names: a part that is a layout stands in an OrientatedView.
    /// </summary>
    public static class Placeholders
    {
        private const string ScreenPath = "Prefabs/UI/";
        private const int DefaultEntries = 3;
        private const int MaxDepth = 5;

        /// <summary>
        /// The in-round boosts, one button each in the game scene's boost row.
        /// </summary>
        public static readonly BoostType[] RoundBoosts = { BoostType.TileClear, BoostType.Hailstorm, BoostType.SuperDroneDelivery, BoostType.ItemSwap };

        /// <summary>
        /// The parts a prefab holds besides its view's fields: the game scene, the round's HUD in
        /// the game screen (and the boss battle HUD, which it shows on a boss level only), the
        /// pregame boost row on the start screen, the settings' sign-in buttons and the help
        /// button's counter, the Facebook login popup's connect button, and a meta map world's
        /// character.
        /// </summary>
        private static readonly Dictionary<Type, Type[]> Holds = new Dictionary<Type, Type[]>
        {
            { typeof(GameView), new[] { typeof(CameraShake), typeof(BoardView), typeof(CompanionView), typeof(BoostsView), typeof(BoostBubbleView), typeof(TutorialView), typeof(TutorialUIView) } },
            { typeof(GameContainerView), new[] { typeof(GameHUDView), typeof(BossBattleHUDView) } },
            { typeof(StartView), new[] { typeof(PregameBoostView) } },
            { typeof(SettingsView), new[] { typeof(FacebookConnectButtonView), typeof(SocialIDConnectButtonView), typeof(HelpshiftNotificationCounterView) } },
            { typeof(FacebookLoginPopupView), new[] { typeof(FacebookConnectButtonView) } },
            { typeof(MetaMapWorldView), new[] { typeof(MetaMapCharacter) } }
        };

        /// <summary>
        /// The entries of the arrays that the views' code keys by a value: each entry gets its
        /// value in its field of that type. An entry of the array's own type is the entry itself
        /// (the sidebar's tab prefabs, and the empty slots it puts their views in; the boss battle's
        /// colour sprites, named by the sprite id the HUD matches them by).
        /// </summary>
        private static readonly Dictionary<string, IList> Entries = new Dictionary<string, IList>
        {
            { "AdSpinWheel.prizeIcons", new[] { 0, 1, 2, 3 } },
            { "AdSpinWheel.prizeLabels", new[] { 0, 1, 2, 3 } },
            { "BoostsView.boostButtons", RoundBoosts },
            { "PregameBoostView.boostButtons", new[] { BoostType.SuperDroneBulletBombRainbow, BoostType.PrechargeCompanion, BoostType.ColorSort } },
            { "SidebarView.contentPrefabs", new[] { "Prefabs/UI/Sidebar/Settings", "Prefabs/UI/Sidebar/Inbox", "Prefabs/UI/Sidebar/MetaMap" } },
            { "SidebarView.contentViews", new GameObject[3] },
            { "BossBattleProgressView.colorSprites", Enum.GetValues(typeof(ColorId)).Cast<ColorId>().Select(id => new Sprite { name = new Colors().GetSpriteId(id) }).ToArray() },
            { "BoostButtonView.stateSetups", Enum.GetValues(typeof(BoostButtonView.State)) },
            { "CardSmallView.lockedRarityColors", Enum.GetValues(typeof(Collection.Card.Tier)) },
            { "CardSmallView.rarityColors", Enum.GetValues(typeof(Collection.Card.Tier)) },
            { "TutorialUIView.bubbleSetups", Enum.GetValues(typeof(TutorialStep.Speaker)) }
        };

        /// <summary>
        /// The components a part carries besides its field's type, where the views' code looks
        /// them up on it (on the part, or on the copy of a prefab it instantiates), keyed by the
        /// view and its field or a part Holds gives it, or by an entry of an array (the third tab's
        /// button carries the meta map's badge), or by the class alone on a view's own
        /// object; a part whose name says it is a button also
        /// carries a button's image and Button.
        /// </summary>
        private static readonly Dictionary<string, Type[]> Carries = new Dictionary<string, Type[]>
        {
            { "AddCardsView.cardOfferViewPrefab", new[] { typeof(CardOfferView) } },
            { "AddCardsView.itemViewPrefab", new[] { typeof(CardPackView) } },
            { "AdSpinView.jackpotPrizes", new[] { typeof(TMPro.TextMeshProUGUI) } },
            { "AdSpinWheel.wheelRota", new[] { typeof(Animation) } },
            { "AdSpinWheel.jackpotGlowAnim", new[] { typeof(UIImageLegacyAnimationWrapper) } },
            { "BackgroundContainerView.backgroundView", new[] { typeof(BackgroundView) } },
            { "BoostPurchaseView.packagePrefab", new[] { typeof(BuyBoostPackageView) } },
            { "BossBattleHUDView.comboEffectPrefab", new[] { typeof(SpriteRenderer) } },
            { "CameraShake.camTransform", new[] { typeof(Camera) } },
            { "CardDetailsView.cardPrefab", new[] { typeof(CardView) } },
            { "ClaimCardsView.cardPrefab", new[] { typeof(CardView) } },
            { "ClaimCardsView.collectionOverviewPrefab", new[] { typeof(CollectionOverview) } },
            { "ClaimRewardsView", new[] { typeof(Animation) } },
            { "CollectiblesProgressCardView.rarityIcons", new[] { typeof(UnityEngine.UI.Image) } },
            { "CollectiblesProgressItem.fillContainer", new[] { typeof(UnityEngine.UI.Image) } },
            { "CollectiblesProgressView.cardReward", new[] { typeof(CollectiblesProgressCardView), typeof(ParticleSystem) } },
            { "CollectiblesProgressView.collectiblesProgressItemPrefab", new[] { typeof(CollectiblesProgressItem) } },
            { "CollectionsView.collectionOverviewPrefab", new[] { typeof(UnityEngine.UI.LayoutElement) } },
            { "ComicView", new[] { typeof(UnityEngine.UI.GraphicRaycaster) } },
            { "ComicView.navigationItemPrefab", new[] { typeof(ComicNavigationItem) } },
            { "ExtraMovesView.boostViewPrefab", new[] { typeof(ExtraMovesBoostView) } },
            { "FacebookLoginPopupView.FacebookConnectButtonView", new[] { typeof(UnityEngine.UI.Button) } },
            { "GameObjectPool.prefab", new[] { typeof(CardSmallView), typeof(CollectionRewardView) } },
            { "HailstormEffect.affectedItemPrefab", new[] { typeof(HailstormAffectedItem) } },
            { "InboxView.facebookLoginButton", new[] { typeof(FacebookConnectButtonView) } },
            { "JackpotProgressItem.fillContainer", new[] { typeof(UnityEngine.UI.Image) } },
            { "JackpotProgressView.jackpotProgressItemPrefab", new[] { typeof(JackpotProgressItem) } },
            { "MetaMapCharacter.character", new[] { typeof(UnityEngine.UI.Outline) } },
            { "MetaMapLevelContainer.friendPrefab", new[] { typeof(MetaMapFriendView) } },
            { "MetaMapLevelContainer.levelNodePrefab", new[] { typeof(MetaMapLevelNode) } },
            { "MetaMapView.worldPrefab", new[] { typeof(MetaMapWorldView) } },
            { "ModalView.dialogPrefab", new[] { typeof(ModalDialogItemView), typeof(Animation) } },
            { "ObjectiveCollectionView.objectiveViewPrefab", new[] { typeof(TMPro.TextMeshProUGUI) } },
            { "RoundEndBaseView.collectiblesProgressPrefab", new[] { typeof(CollectiblesProgressView) } },
            { "RoundEndBaseView.collectionsNotificationContainer", new[] { typeof(UnityEngine.UI.Image) } },
            { "SettingsView.FacebookConnectButtonView", new[] { typeof(UnityEngine.UI.Button) } },
            { "SettingsView.SocialIDConnectButtonView", new[] { typeof(UnityEngine.UI.Button) } },
            { "SidebarView.tabButtons2", new[] { typeof(MetaMapNotificationBubbleView) } },
            { "SpeechBubbleGenerator.pointerPrefabs", new[] { typeof(BoneAndSlotFollower) } },
            { "SpeechBubbleGenerator.speechBubblePrefab", new[] { typeof(BoneAndSlotFollower), typeof(ComicLocalizerV1) } },
            { "StartView.collectiblesProgressPrefab", new[] { typeof(CollectiblesProgressView) } },
            { "StoryBookComicEntry.previewComicList", new[] { typeof(TMPro.TextMeshProUGUI) } },
            { "StoryBookView.chapterPrefab", new[] { typeof(TMPro.TextMeshProUGUI) } },
            { "StoryBookView.storyBookEntryPrefab", new[] { typeof(StoryBookComicEntry) } },
            { "TutorialUIView", new[] { typeof(UnityEngine.UI.CanvasScaler) } },
            { "UISelectorView.selectorItemPrefab", new[] { typeof(UISelectorViewItem) } },
            { "WorldMapNode.particlePrefab", new[] { typeof(ParticleSystem) } },
            { "WorldMapNode.userPicPrefab", new[] { typeof(WorldMapNodeUserPic) } },
            { "WorldMapSetup.cameraPrefab", new[] { typeof(Camera) } },
            { "WorldMapSetup.shipPrefab", new[] { typeof(SpaceshipView) } }
        };

        /// <summary>
        /// The objects a part sits in below its view, where the views' code reaches up from it
        /// (an inbox row hides its portraits' frame and container) or hides it with them (the
        /// boost bubble's buttons, the lives' video and refill and ask-friends buttons), keyed by
        /// the view and its field or by the class alone; ".." is the view's parent, for a view
        /// whose code counts its own children (a meta map world's level container is empty until
        /// it builds nodes).
        /// </summary>
        private static readonly Dictionary<string, string[]> Nests = new Dictionary<string, string[]>
        {
            { "AddLivesView.AskFriendsButton", new[] { "requestLivesContainer" } },
            { "AddLivesView.BuyLivesButton", new[] { "buyLivesContainer" } },
            { "AddLivesView.watchVideoButton", new[] { "watchVideoContainer" } },
            { "BoostBubbleView.acceptButton", new[] { "speechBubbleContainer" } },
            { "BoostBubbleView.cancelButton", new[] { "speechBubbleContainer" } },
            { "MessageView.portraits", new[] { "portraitsContainer", "portraitsFrame" } },
            { "MetaMapLevelContainer", new[] { ".." } }
        };

        /// <summary>
        /// The children a view's code finds by name on its own object (a meta map node's friends'
        /// pictures), or in the objects Nests names, and the buttons the prefab wires to a
        /// handler whose view has no field for them, named as the start finds a handler's button
        /// (the lives' refill and ask-friends buttons).
        /// </summary>
        private static readonly Dictionary<string, string[]> Named = new Dictionary<string, string[]>
        {
            { "AddLivesView", new[] { "AskFriendsButton", "BuyLivesButton" } },
            { "MetaMapLevelNode", new[] { "FriendsContainer" } }
        };

        /// <summary>
        /// The values the prefabs give a part's plain fields, keyed by the part's class and field,
        /// or for a part Holds gives a view, by the view too (the settings' sign-in buttons also
        /// sign out; the popup's connect button is the popup's).
        /// </summary>
        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>
        {
            { "FacebookLoginPopupView.FacebookConnectButtonView.context", FacebookConnectButtonView.Context.Popup },
            { "SocialIDConnectButtonView.useLogout", true },
            { "SettingsView.FacebookConnectButtonView.useLogout", true }
        };

        /// <summary>
        /// The parts that sit on the part of another field, where the views' code expects them
        /// together (the ship selector's layout lays out the ships put in its container; a meta
        /// map world hides its boss node while folded and shows it again when unfolded; the help
        /// button's counter is its label, hidden at none), or on a part of the name the code finds it by
        /// (the game's camera; a button the start finds by its handler's name, where the view's
        /// field is named otherwise: the offer's and the wheel switch's).
        /// </summary>
        private static readonly Dictionary<string, string> Shares = new Dictionary<string, string>
        {
            { "AdSpinView.toggleWheelButton", "SwitchWheelButton" },
            { "CameraShake.camTransform", "GameCamera" },
            { "ExtraMovesView.offerButton", "ShowOfferButton" },
            { "HelpshiftNotificationCounterView.notificationCounter", "notificationCountLabel" },
            { "MetaMapWorldView.hideFolded", "bossNodelNode" },
            { "ShipSelectorView.shipLayout", "shipContainer" }
        };

        /// <summary>
        /// The prefabs and parts saved inactive, which the views' code shows in their time (a
        /// modal's dialog item, a step at a time; the round's accept button, once a boost's cells
        /// are picked).
        /// </summary>
        private static readonly string[] Hidden = { "BoostsView.acceptButton", "ModalView.dialogPrefab" };

        private static GameObject _assets;

        /// <summary>
        /// The prefab at a Resources path (for Resources.supply), or null where the code loads
        /// no view from it.
        /// </summary>
        public static UnityEngine.Object Supply(string path)
        {
            if (path == PrefabAssetPath.GAME)
            {
                return Asset(typeof(GameView));
            }
            if (path == "Prefabs/Game/TouchCollider")
            {
                return Asset(typeof(TouchIndex));
            }
            if (path.StartsWith(ScreenPath + "Collections/"))
            {
                // A card pack opens with its animation.
                return Asset(typeof(Animation));
            }
            if (path.StartsWith("Comics/"))
            {
                // A bundled comic is a Spine animation, a step per numbered animation.
                var comic = Asset(typeof(SkeletonAnimation));
                comic.GetComponent<SkeletonAnimation>().skeletonDataAsset.skeletonJSON = new TextAsset("{ \"animations\": { \"00\": {}, \"01\": {}, \"02\": {}, \"03\": {} } }");
                return comic;
            }
            if (path == PrefabAssetPath.UI_SELECTOR_VIEW)
            {
                return Asset(typeof(UISelectorView));
            }
            // A screen's prefab, or a part of one kept in a folder of its own (Prefabs/UI/Sidebar/Settings).
            Type view = path.StartsWith(ScreenPath) ? ViewClass(path.Substring(path.LastIndexOf('/') + 1) + "View") : null;
            if (view == null)
            {
                return null;
            }
            if (!typeof(WireableView).IsAssignableFrom(view))
            {
                return Asset(view);
            }
            var screen = AssetObject(path.Substring(ScreenPath.Length));
            screen.AddComponent<ManagedView>()._portraitScreen = (WireableView)Asset(view).GetComponent(view);
            return screen;
        }

        /// <summary>
        /// The game's view class of that name, in either namespace, or null.
        /// </summary>
        private static Type ViewClass(string name)
        {
            return typeof(AppView).Assembly.GetTypes().FirstOrDefault(type => type.Name == name && typeof(Component).IsAssignableFrom(type));
        }

        /// <summary>
        /// A prefab holding the component, kept with the assets (inactive, so it runs nothing).
        /// </summary>
        public static GameObject Asset(Type type)
        {
            var asset = AssetObject(type.Name);
            Build(asset, type, new List<Type>());
            return asset;
        }

        private static GameObject AssetObject(string name)
        {
            if (_assets == null)
            {
                _assets = new GameObject("Assets");
                _assets.SetActive(false);
            }
            return Child(_assets, name);
        }

        /// <summary>
        /// The component added to an object of a scene the start places (built inactive, so Awake
        /// finds its fields set once the scene is activated), filled as a prefab's is.
        /// </summary>
        public static T Add<T>(GameObject owner) where T : Component
        {
            return (T)Build(owner, typeof(T), new List<Type>());
        }

        /// <summary>
        /// The parts a prefab of the type holds, placed without the type's own component (the
        /// game scene's views, for the headless game view).
        /// </summary>
        public static GameObject PlaceParts(Type type, string name)
        {
            var root = new GameObject(name);
            root.SetActive(false);
            AddParts(root, type, new List<Type> { type });
            root.SetActive(true);
            return root;
        }

        private static Component Build(GameObject owner, Type type, List<Type> path)
        {
            var component = owner.AddComponent(type);
            Type[] carried;
            if (Carries.TryGetValue(type.Name, out carried))
            {
                Array.ForEach(carried, extra => owner.AddComponent(extra));
            }
            path.Add(type);
            Fill(component, type, owner, path);
            string[] named;
            if (Named.TryGetValue(type.Name, out named))
            {
                Array.ForEach(named, name => Found(Within(owner, type.Name + "." + name), name));
            }
            AddParts(owner, type, path);
            path.RemoveAt(path.Count - 1);
            return component;
        }

        /// <summary>
        /// The parts that Holds names for the type, on children of the owner.
        /// </summary>
        private static void AddParts(GameObject owner, Type type, List<Type> path)
        {
            Type[] parts;
            if (!Holds.TryGetValue(type, out parts))
            {
                return;
            }
            foreach (var part in parts)
            {
                if (typeof(WireableView).IsAssignableFrom(part))
                {
                    Child(owner, part.Name).AddComponent<OrientatedView>()._portraitScreen = (WireableView)Asset(part).GetComponent(part);
                }
                else
                {
                    var held = Child(owner, part.Name);
                    Build(held, part, path);
                    if (part == typeof(BossBattleHUDView))
                    {
                        held.SetActive(false);
                        owner.AddComponent<BossBattleHUDSwitch>().hud = held;
                    }
                    Type[] carried;
                    if (Carries.TryGetValue(type.Name + "." + part.Name, out carried))
                    {
                        Array.ForEach(carried, extra => Build(held, extra, path));
                    }
                }
            }
        }

        /// <summary>
        /// Points each serialized field that holds nothing yet at a new part.
        /// </summary>
        private static void Fill(object target, Type type, GameObject owner, List<Type> path)
        {
            for (Type declaring = type; declaring != null && declaring != typeof(MonoBehaviour) && declaring != typeof(object); declaring = declaring.BaseType)
            {
                foreach (var field in declaring.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value;
                    if (Values.TryGetValue(declaring.Name + "." + field.Name, out value) || path.Count > 1 && Values.TryGetValue(path[path.Count - 2].Name + "." + declaring.Name + "." + field.Name, out value))
                    {
                        field.SetValue(target, value);
                        continue;
                    }
                    if (field.IsInitOnly || field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)) || Holding(field.GetValue(target)))
                    {
                        continue;
                    }
                    value = Make(field.FieldType, field.Name, owner, declaring.Name + "." + field.Name, path);
                    if (value != null)
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }

        private static bool Holding(object value)
        {
            var list = value as IList;
            return list != null ? list.Count > 0 : value != null && !(value is string);
        }

        private static object Make(Type type, string name, GameObject owner, string key, List<Type> path)
        {
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                return MakeEntries(type, element, name, owner, key, path);
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Type concrete = type == typeof(GameObject) || typeof(Transform).IsAssignableFrom(type) ? null : Concrete(type);
                if (concrete != null && (path.Contains(concrete) || path.Count >= MaxDepth))
                {
                    return null;
                }
                // A prefab the view instantiates is an asset of its own, not a part of the scene.
                // A part that others sit in is made once, by whichever comes first.
                string shared;
                var part = name.EndsWith("Prefab") || name.EndsWith("prefab") ? AssetObject(name) : key != null && Shares.TryGetValue(key, out shared) ? Found(owner, shared)
                    : Nests.Values.Any(nest => nest.Contains(name)) ? Found(Within(owner, key), name) : Child(Within(owner, key), name);
                var component = concrete == null ? part.transform : Build(part, concrete, path);
                Type[] carried;
                if (key != null && (Carries.TryGetValue(key, out carried) || Carries.TryGetValue(key.Substring(0, key.IndexOf('.') + 1) + name, out carried)))
                {
                    Array.ForEach(carried, extra => Build(part, extra, path));
                }
                if (name.EndsWith("Button"))
                {
                    Carry<UnityEngine.UI.Image>(part);
                    Carry<UnityEngine.UI.Button>(part);
                }
                if (Array.IndexOf(Hidden, key) >= 0)
                {
                    part.SetActive(false);
                }
                return type == typeof(GameObject) ? (object)part : component;
            }
            if (type == typeof(TextAsset))
            {
                return new TextAsset(string.Empty);
            }
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || !type.IsClass || type.Assembly == typeof(object).Assembly || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            // Art (sprites, materials, curves) is blank; a serializable class of the game's is
            // filled as a view is.
            var value = Activator.CreateInstance(type, true);
            if (type.Assembly == typeof(AppView).Assembly && path.Count < MaxDepth)
            {
                Fill(value, type, owner, path);
            }
            return value;
        }

        /// <summary>
        /// An array or list: the entries Entries gives for the field, each set to its value, or
        /// DefaultEntries parts (names for a string array, defaults for values).
        /// </summary>
        private static object MakeEntries(Type type, Type element, string name, GameObject owner, string key, List<Type> path)
        {
            IList keys;
            Entries.TryGetValue(key, out keys);
            int count = keys != null ? keys.Count : DefaultEntries;
            var entries = new List<object>();
            for (int i = 0; i < count; i++)
            {
                // A given entry (null: a slot the view fills itself) is taken as it is.
                bool given = keys != null && (keys[i] == null || element.IsInstanceOfType(keys[i]));
                object entry = given ? keys[i] : element == typeof(string) ? name + i : element.IsValueType ? Activator.CreateInstance(element) : Make(element, name + i, owner, key, path);
                if (entry == null && !given)
                {
                    return null;
                }
                if (keys != null && !given)
                {
                    Key(entry, keys[i]);
                }
                entries.Add(entry);
            }
            IList made = type.IsArray ? (IList)Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < count; i++)
            {
                if (type.IsArray)
                {
                    made[i] = entries[i];
                }
                else
                {
                    made.Add(entries[i]);
                }
            }
            return made;
        }

        private static void Carry<T>(GameObject part) where T : Component
        {
            if (part.GetComponent<T>() == null)
            {
                part.AddComponent<T>();
            }
        }

        private static void Key(object entry, object value)
        {
            var field = entry.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(f => f.FieldType == value.GetType());
            if (field != null)
            {
                field.SetValue(entry, value);
            }
        }

        /// <summary>
        /// The type itself, or for an abstract one the first of the game's classes that serves.
        /// </summary>
        private static Type Concrete(Type type)
        {
            if (!type.IsAbstract)
            {
                return type;
            }
            return typeof(AppView).Assembly.GetTypes().Concat(type.Assembly.GetTypes()).FirstOrDefault(t => type.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition);
        }

        /// <summary>
        /// The object the part of that key goes in: the owner, or the objects Nests names from it.
        /// </summary>
        private static GameObject Within(GameObject owner, string key)
        {
            string[] nest;
            if (key == null || !Nests.TryGetValue(key, out nest) && !Nests.TryGetValue(key.Substring(0, key.IndexOf('.')), out nest))
            {
                return owner;
            }
            foreach (string name in nest)
            {
                owner = name == ".." ? owner.transform.parent.gameObject : Found(owner, name);
            }
            return owner;
        }

        /// <summary>
        /// The child of that name, made if there is none yet.
        /// </summary>
        private static GameObject Found(GameObject parent, string name)
        {
            Transform child = parent.transform.FindChild(name);
            return child != null ? child.gameObject : Child(parent, name);
        }

        public static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }
    }
}
