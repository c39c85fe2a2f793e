/*
 * Unity view that shows a single info label while a purchase is in progress; the mediator sets its
 * text through a write-only property.
 */
using Alsanor.Futurama;

using Strange.Extensions.Mediation.Impl;
using Strange.Extensions.Injector;

using TMPro;

namespace Alsanor.Futurama
{
    public class PurchaseInProgressView : WireableView, IPurchaseInProgressView
    {
        public TextMeshProUGUI infoLabel;

        public string infoText
        {
            set{ infoLabel.text = value; }
        }
    }
}
