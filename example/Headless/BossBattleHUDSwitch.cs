using Alsanor.Futurama;
using Alsanor.Solvovio;
using strange.extensions.context.impl;
using UnityEngine;

namespace Headless
{
    /// <summary>
    /// Unity's part for the game screen's prefab: its boss battle HUD is saved inactive, and as
    /// the screen is made this shows it on a boss level only, so that it is mediated where a
    /// boss battle gives it players to draw.
    /// </summary>
    public class BossBattleHUDSwitch : MonoBehaviour
    {
        public GameObject hud;

        private void Awake()
        {
            var levels = ((CrossContext)Context.firstContext).injectionBinder.GetInstance<ILevelDataProvider>();
            hud.SetActive(levels.currentLevel.hasBoss);
        }
    }
}
