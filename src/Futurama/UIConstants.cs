/*
 * String constants for popup show and hide states and the uppercase IN/OUT panel trigger names.
 */
namespace Alsanor.Futurama
{
    public class UIConstants
    {

        // POPUP
        public const string POPUP_HIDE = "Hide";
        public const string POPUP_SHOW = "Show";
        public const string POPUP_INSTANT_SHOW = "InstantShow";

        public const string PANEL_TRIGGER_IN = "IN";
        public const string PANEL_TRIGGER_OUT = "OUT";
    }
}
