/*
 * Holds a settable Strange signal tied to the Android back button.
 */
namespace Alsanor.Futurama
{
    using UnityEngine;
    using strange.extensions.signal.impl;

    public interface IAndroidServices
    {
        Signal onBackButtonPressed { get; set; }
    }
}
