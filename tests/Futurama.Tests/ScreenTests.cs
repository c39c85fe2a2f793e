using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using Alsanor.Strange.Mediators;
using Headless;
using UnityEngine;
using Xunit;

namespace Futurama.Tests
{
    /// <summary>
    /// Each screen a job reaches: the flow shows it on its placeholder prefab, its view is
    /// mediated, its mediator fills it, and its button sends the screen's event or signal.
    /// </summary>
    public class ScreenTests
    {
        [Fact]
        public void TheWorldMapsNodesShowTheUsersStarsAndWhichLevelsAreUnlockedAndTheUnlockedNodeStartsItsLevel()
        {
            var host = Game.StartFull(Game.NewDataFolder());
            var user = host.app.GetInstance<IUser>();
            user.SetScore(0, 0, 100);
            user.SetStars(0, 0, 2);
            host.app.GetInstance<UserDataUpdatedSignal>().Dispatch();
            host.Run("30");

            var view = UnityEngine.Object.FindObjectOfType<WorldMapView>();
            Assert.Equal(new[] { 2, 0 }, view.levelNodeVOs.Take(2).Select(node => node.starsAmount));
            Assert.Equal(new[] { true, true, false }, view.levelNodeVOs.Take(3).Select(node => node.isUnlocked));

            host.Run("start level 2");

            Assert.StartsWith("Game", host.app.GetInstance<IUIFlow>().screenStack);
            Assert.Equal(1, host.app.GetInstance<ILevelDataProvider>().currentLevelIndex);
        }

        [Fact]
        public void TheMetaMapListsTheWorldsWithTheUsersStarsAndItsLevelChoiceStartsOnlyUnlockedLevels()
        {
            var host = Game.Start();
            host.app.GetInstance<IUser>().SetScore(0, 0, 100);
            host.app.GetInstance<IUser>().SetStars(0, 0, 3);
            var started = new List<int>();
            host.app.GetInstance<StartLevelSignal>().AddListener(started.Add);
            var view = new MetaMapScreen();

            host.app.GetInstance<MediateViewSignal>().Dispatch(view);

            Assert.Equal(3, view.worlds[0].stars[0]);
            Assert.Equal(3, view.worlds[0].currentStars);
            view.onLevelSelected(0, 5);
            Assert.Empty(started);
            view.onLevelSelected(0, 1);
            Assert.Equal(new[] { 1 }, started);
        }



        private class MetaMapScreen : IMetaMapView
        {
            public event Action<IMediatableView> mediate = v => { };
            public event Action cleanUp = () => { };
            public Action<int> onWorldSelected = i => { };
            public Action<int, int> onLevelSelected = (w, l) => { };
            public event Action onWorldUnfold = () => { };
            public event Action onEnable = () => { };

            public List<MetaMapMediator.WorldInfo> worlds;

            event Action<int> IMetaMapView.onWorldSelected { add { onWorldSelected += value; } remove { onWorldSelected -= value; } }
            event Action<int, int> IMetaMapView.onLevelSelected { add { onLevelSelected += value; } remove { onLevelSelected -= value; } }

            public string viewId { get; set; }
            public List<MetaMapMediator.WorldInfo> worldInfos { set { worlds = value; } }
            public string buttonText { set { } }
            public string buttonLockedText { set { } }
            public string comingSoonText { set { } }
            public string masteredText { set { } }
            public List<List<FriendProgressData>> friendsData { set { } }
            public void Refresh() { }
            public void Mediate(IMediatableView view) { mediate(view); }
            public void Remove() { cleanUp(); }
            public Type GetViewType() { return GetType(); }
        }

    }
}
