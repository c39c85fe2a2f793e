/*
 * Dialog view: InitializeDialog takes a list of ModalView dialog entries, a skip text is set
 * separately, and the view raises next, remove and dialog-finished events.
 */
using System;
using System.Collections.Generic;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
    public interface IModalView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action onNext;
        event Action onRemoveModal;
        event Action dialogFinishedAction;

        void InitializeDialog(List<ModalView.ModalDialogViewData> newDialog);
        void SetSkipText(string text);
    }
}
