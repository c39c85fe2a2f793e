/*
 * Inbox view: RefreshMessages takes grouped request data, an empty state can be shown with a
 * status text and an optional Facebook login or hidden again, and selection reports a string list
 * plus a string.
 */
using System;
using System.Collections.Generic;
using Alsanor.Futurama.UI;

namespace Alsanor.Futurama
{
    public interface IInboxView : Alsanor.Strange.Mediators.IMediatableView
    {
        event Action<List<string>, string> onItemSelected;

        string titleText { set; }

        void RefreshMessages(List<GroupedRequestsViewData> messageViewData);

        void ShowEmptyMessage(string statusText, bool showFacebookLogin);
        void HideEmptyMessage();
    }
}
