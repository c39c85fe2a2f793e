/*
 * In-game HUD contract: the mediating side pushes score, moves, objective progress and messages
 * in, and the view raises events for pause, objective fly-up begin and end, objective completion
 * and each star reached, which carries an int.
 */
using System;
using System.Collections.Generic;
using Alsanor.Futurama.UI;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public interface IGameHUDView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onPause;
        event Action onObjectiveFlyUpBegin;
        event Action onObjectiveFlyUpEnd;
        event Action onObjectiveCompleted;        
        event Action<int> onStarReached;

        string movesText { set; }
        bool animationsActive { get; set; }

        /// <summary>
        /// Each Refresh call carries its own animated flag, so the caller decides per update
        /// whether the change is animated.
        /// </summary>
        void RefreshScore(int score, bool animated);
        void RefreshObjectiveProgress(List<ObjectiveProgress> progress, bool animated);
        void RefreshMoves(string moves, bool isWarning, bool animated);
        void ObjectiveItemScored(ObjectiveScored objectiveScored);
        /// <summary>
        /// Init takes the boss flag, star positions, thousands separator and event flag together;
        /// none of them has a separate setter here.
        /// </summary>
        void Init(bool isBossBattle, IList<int> starPosition, string thousandsSeparator, bool eventActive);
        void ShowGameMessage(string text, GameMessageType type);
        void SetPauseButtonActive(bool active);
    } 
}
