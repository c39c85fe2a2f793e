/*
 * Defines the top HUD. Currency, lives, the refill timer and several state flags are written in
 * through set-only properties.
 */
namespace Alsanor.Futurama
{
    using UnityEngine;
    using Alsanor.Strange.Mediators;
    using System;

    public interface IAppHUDView : IWireableView, IMediatableView
    {
        /// <summary>
        /// These are plain Action properties, not events, so assigning one replaces any earlier
        /// handler instead of adding to it.
        /// </summary>
        Action onAddCurrency { get; set; }
        Action onAddLives { get; set; }

        string currencyText { set; }
        string lives { set; }
        string timeToRefill { set; }

        bool visibility { set; }
        bool addLivesButtonEnabled { set; }
        bool addCurrencyButtonEnabled { set; }
        bool unlimitedLivesActive { set; }
        bool shorterLivesRefillDurationEventActive { set; }
    }
}
