/*
 * Choice between the current and a new id: the caller sets four texts and assigns chooseCurrentId
 * and chooseNewId as Action properties rather than events, so each assignment replaces the earlier
 * handler.
 */
using System;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
	public interface IIdentityConflictView : IWireableView, Alsanor.Strange.Mediators.IMediatableView
    {
        Action chooseCurrentId { get; set; }
        Action chooseNewId { get; set; }

        string titleText { set; }
        string infoText { set; }
        string chooseCurrentText { set; }
        string chooseNewText { set; }
    }
}
