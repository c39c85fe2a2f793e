/*
 * Unity view for the pre-game boost info screen. It shows a title and, on refresh, passes each
 * ViewData entry to the item view at the same index. Its close button forwards to the onClose
 * event.
 */
using System;
using Strange.Extensions.Injector;
using Strange.Extensions.Mediation.Impl;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class PreGameBoostInfoView : WireableView, IPreGameBoostInfoView
    {
        public TextMeshProUGUI titleLabel;
        public PreGameBoostInfoItemView[] items;

        Action _onClose;

        public event Action onClose
        {
            add {_onClose += value;}
            remove {_onClose -= value;}
        }

        public string titleText
        {
            set{ titleLabel.text = value; }
        }

        /// <summary>
        /// The data can only be set from outside; Refresh is the only place that reads it.
        /// </summary>
        public PreGameBoostInfoMediator.ViewData[] viewData
        {
            private get;
            set;
        }

        public override void Refresh()
        {
            // Items are set up only when there is at least one entry per item view. Extra entries
            // are ignored, and a shorter array leaves every item as it was.
            if (viewData.Length >= items.Length) {
                for (int i = 0, count = items.Length; i < count; i++) {
                    items[i].Setup(viewData[i]);
                }
            }

        }

        public void OnClose()
        {
			_onClose ();
        }
    }
}
