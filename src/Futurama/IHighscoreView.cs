/*
 * Highscore list view: SetScores supplies the items and an index to center on, Refresh is a
 * separate call, the thousands separator is pushed in, and onItemClicked reports a string for each
 * click.
 */
using Alsanor.Futurama.UI;
using Alsanor.UnityFramework;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Futurama
{
    public interface IHighscoreView : Alsanor.Strange.Mediators.IMediatableView
    {
        event Action<string> onItemClicked;
        string thousandsSeparator { set; }
        void SetScores(List<HighscoreItemData> scores, int centerOnIndex);
        void Refresh();
    }
}
