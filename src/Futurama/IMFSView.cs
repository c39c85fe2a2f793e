/*
 * Friend selection view: it takes a FacebookUser list and texts, raises onSend with a list of
 * strings, and raises onClose.
 */
using System;
using System.Collections.Generic;
using Entitas.Unity;
using UnityEngine.UI;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
    public interface IMFSView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        event Action<List<string>> onSend;
        event Action onClose;
        List<FacebookUser> friends { set; }
        string titleText { set; }
        string askText { set; }
        string selectAllText { set;}
    }
}
