/*
 * World and level map view: it receives world infos, button texts and nested friend data, and
 * raises world selected, level selected with two ints, world unfold and enable events.
 */
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
	public interface IMetaMapView : Alsanor.Strange.Mediators.IMediatableView
    {
		event Action<int> onWorldSelected;
        event Action<int, int> onLevelSelected;
        event Action onWorldUnfold;
        event Action onEnable;

		List<MetaMapMediator.WorldInfo> worldInfos { set; }
        string buttonText { set; }
        string buttonLockedText { set; }
        string comingSoonText { set; }
        string masteredText { set; }

        /// <summary>
        /// friendsData is a list of lists of FriendProgressData, so each outer entry holds its own
        /// inner list.
        /// </summary>
        List<List<FriendProgressData>> friendsData { set; }

        void Refresh();
    }
}
